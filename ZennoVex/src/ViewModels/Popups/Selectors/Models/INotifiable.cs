namespace ZennoVex.ViewModels.Popups.Selectors.Models
{
    /// <summary>
    /// Exposes a settable NeedToNotifyUser flag for selector items.
    /// </summary>
    public interface INotifiable
    {
        bool NeedToNotifyUser { get; set; }
    }
}
