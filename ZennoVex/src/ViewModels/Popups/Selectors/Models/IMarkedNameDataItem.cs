namespace ZennoVex.ViewModels.Popups.Selectors.Models
{
    /// <summary>
    /// Adds a settable IsMarked flag to a named selector item.
    /// </summary>
    public interface IMarkedNameDataItem : INameDataVm
    {
        bool IsMarked { get; set; }
    }
}
