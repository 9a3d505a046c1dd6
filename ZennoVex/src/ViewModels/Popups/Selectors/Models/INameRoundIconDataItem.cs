namespace ZennoVex.ViewModels.Popups.Selectors.Models
{
    /// <summary>
    /// A named item whose icon is shown in a round frame (a user's photo, a role, a group).
    /// </summary>
    public interface INameRoundIconDataItem : INameIconDataItem
    {
    }
}
