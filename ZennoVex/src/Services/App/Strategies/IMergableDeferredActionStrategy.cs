/*
 * Extends the deferred action strategy with merging a server state into an action and a finalizing
 * step.
 */
namespace ZennoVex.Services.App.Strategies
{
    using ZennoVex.Services.App.Models.DeferredActions;
    using System.Threading.Tasks;

    public interface IMergableDeferredActionStrategy : IDeferredActionStrategy
    {
        /// <summary>
        /// Generic in the server state type, so a single strategy can merge state of any type.
        /// </summary>
        Task MergeServerState<T>(BaseDeferredAction action, T serverState);

        Task Finalize(BaseDeferredAction action);
    }
}
