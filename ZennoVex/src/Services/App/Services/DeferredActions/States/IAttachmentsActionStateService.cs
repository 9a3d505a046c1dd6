using ZennoVex.Services.App.Models.DeferredActions.CustomStates;

namespace ZennoVex.Services.App.Services.DeferredActions.States
{
    /// <summary>
    /// Stores the attachment states saved with deferred actions.
    /// </summary>
    public interface IAttachmentsActionStateService : IDeferrableService<AttachmentsActionState>
    {
    }
}
