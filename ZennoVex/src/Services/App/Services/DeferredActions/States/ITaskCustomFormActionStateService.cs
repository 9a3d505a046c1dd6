using ZennoVex.Services.App.Models.DeferredActions.CustomStates;

namespace ZennoVex.Services.App.Services.DeferredActions.States
{
    /// <summary>
    /// Stores the task custom form states saved with deferred actions.
    /// </summary>
    public interface ITaskCustomFormActionStateService : IDeferrableService<TaskCustomFormActionState>
    {
    }
}
