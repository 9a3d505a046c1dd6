using ZennoVex.Services.Data.Models.DeferredActions.States;

namespace ZennoVex.Services.Data.Repositories.DeferredActions.States
{
    /// <summary>
    /// Repository for the task custom form states saved with deferred actions.
    /// </summary>
    public interface ITaskCustomFormActionStateRepository : IDeferrableRepository<TaskCustomFormActionStateData>
    {
    }
}
