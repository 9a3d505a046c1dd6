/*
 * Contract for deferred-action states that expose an ActionDisplayInfo, which callers can both
 * read and replace.
 */
namespace ZennoVex.Services.App.Models.DeferredActions.CustomStates
{
    public interface IDisplayableActionState
    {
        ActionDisplayInfo DisplayInfo { get; set; }
    }
}
