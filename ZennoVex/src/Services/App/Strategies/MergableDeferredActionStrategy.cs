/*
 * Extends the base strategy for actions that can be merged. On creation it records references
 * through AddDeferredActionReferences. On merge it keeps the base carry-over of OldState and then
 * finalizes the superseded action. Server state is dispatched to a typed hook when the payload is
 * a T and to a generic hook otherwise, and both hooks default to doing nothing.
 */
using System.Threading.Tasks;
using ZennoVex.Services.App.Models;
using ZennoVex.Services.App.Models.DeferredActions;

namespace ZennoVex.Services.App.Strategies
{
    public abstract class MergableDeferredActionStrategy<T, TValid, TEnum>
        : DeferredActionStrategy<T, TValid, TEnum>, IMergableDeferredActionStrategy
        where T : class, IEntity
        where TValid : class
    {
        #region MergableDeferredActionStrategy

        #region Constructor

        protected MergableDeferredActionStrategy(DeferredActionType deferredActionType) : base(deferredActionType)
        {
        }

        #endregion Constructor

        /// <summary>
        /// Replaces the base no-op, so every mergeable action records its references as soon as it
        /// is created.
        /// </summary>
        protected override async Task OnCreated(DeferredAction<T> action)
        {
            await AddDeferredActionReferences(action);
        }

        public async Task MergeServerState<TServer>(BaseDeferredAction action, TServer serverState)
        {
            // The 'as T' test also sends a null serverState to the generic overload.
            if ((serverState as T) != null)
            {
                await MergeServerState(action as DeferredAction<T>, serverState as T);
            }
            else
            {
                await MergeServerState<TServer>(action as DeferredAction<T>, serverState);
            }
        }

        public async Task Finalize(BaseDeferredAction action)
        {
            await Finalize(action as DeferredAction<T>);
        }

        protected virtual Task MergeServerState(DeferredAction<T> action, T serverState)
        {
            return Task.CompletedTask;
        }

        protected virtual Task MergeServerState<TServer>(DeferredAction<T> action, TServer serverState)
        {
            return Task.CompletedTask;
        }

        protected abstract Task Finalize(DeferredAction<T> action);

        /// <summary>
        /// The old action is finalized only after its OldState has been copied into the new action,
        /// and the merged new action is what gets returned.
        /// </summary>
        protected override async Task<DeferredAction<T>> MergeActions(DeferredAction<T> oldAction, DeferredAction<T> newAction)
        {
            newAction = await base.MergeActions(oldAction, newAction);
            await Finalize(oldAction);

            return newAction;
        }

        protected abstract Task AddDeferredActionReferences(DeferredAction<T> action);

        #endregion MergableDeferredActionStrategy
    }
}
