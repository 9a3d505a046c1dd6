namespace ZennoVex.ViewModels.Popups.Selectors.Models
{
    /// <summary>
    /// A marked item of a list where many items can be marked at once.
    /// </summary>
    public interface IMultiMarkedNameDataItem : IMarkedNameDataItem
    {
    }
}
