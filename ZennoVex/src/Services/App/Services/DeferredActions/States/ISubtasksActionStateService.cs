using ZennoVex.Services.App.Models.DeferredActions.CustomStates;

namespace ZennoVex.Services.App.Services.DeferredActions.States
{
    /// <summary>
    /// Stores the subtask states saved with deferred actions.
    /// </summary>
    public interface ISubtasksActionStateService : IDeferrableService<SubtasksActionState>
    {
    }
}
