using ZennoVex.Services.App.Models.DeferredActions.CustomStates;
using ZennoVex.Services.Data.Models.DeferredActions.States;

namespace ZennoVex.Services.Data.Services.DeferredActions.States
{
    /// <summary>
    /// Data service for the subtask states saved with deferred actions.
    /// </summary>
    public interface ISubtasksActionStateDataService : IDeferrableDataService<SubtasksActionState, SubtasksActionStateData>
    {
    }
}
