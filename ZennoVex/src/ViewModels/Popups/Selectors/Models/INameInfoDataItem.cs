namespace ZennoVex.ViewModels.Popups.Selectors.Models
{
    /// <summary>
    /// Adds a read-only Info string to a named selector item.
    /// </summary>
    public interface INameInfoDataItem : INameDataVm
    {
        string Info { get; }
    }
}
