/*
 * Deletes a quick walk as a deferred action. The local step stores the new state, and undo stores
 * the old one. The server step deletes the walk remotely and removes the local record only if the
 * server reports success. Reference bookkeeping attaches the action id to the stored walk's
 * DeferredActionIds and detaches it again. Merging defers to the base merge and then flags the
 * server copy as deleted.
 */
using System.Linq;
using System.Threading.Tasks;
using Splat;
using ZennoVex.Helpers;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.QuickWalks;
using ZennoVex.Services.App.Services;
using ZennoVex.Services.App.Services.QuickWalks;
using ZennoVex.Services.App.Validators;
using ZennoVex.Services.App.Validators.QuickWalks;

namespace ZennoVex.Services.App.Strategies.QuickWalks
{
    public class QuickWalkDeleteStrategy : MergableDeferredActionStrategy<QuickWalk, QuickWalk, QuickWalkDeleteErrors>
    {
        #region Fields

        private IQuickWalkService QuickWalkService => Locator.Current.GetService<IQuickWalkService>();

        #endregion

        #region Properties

        protected override IDeferrableService<QuickWalk> DeferrableService => QuickWalkService;
        protected override IValidator<QuickWalk, QuickWalkDeleteErrors> Validator => Locator.Current.GetService<IValidator<QuickWalk, QuickWalkDeleteErrors>>();

        #endregion

        #region Construtors

        public QuickWalkDeleteStrategy(DeferredActionType deferredActionType) : base(deferredActionType)
        {
        }

        #endregion

        #region MergableDeferredActionStrategy

        protected override string BuildDeferredActionTitle(DeferredAction<QuickWalk> action) =>
            StringHelper.Format(AppStrings.DeferredQuickWalkActionNamePattern, action.NewState.Title);

        protected override string GetErrorMessagePattern(DeferredAction<QuickWalk> action) => AppStrings.WasNotDeletedBecausePattern;

        protected override async Task PerformLocalAction(DeferredAction<QuickWalk> action) => await QuickWalkService.Insert(action.NewState);

        protected override async Task UndoLocalAction(DeferredAction<QuickWalk> action) => await QuickWalkService.Insert(action.OldState);

        protected override async Task PerformServerAction(DeferredAction<QuickWalk> action, OnApiStateChangedDelegate apiStateChangedDelegate)
        {
            // If DeleteRemote returns false, the local record stays as PerformLocalAction left it.
            // A null action or state passes a null id to DeleteRemote.
            if (await QuickWalkService.DeleteRemote(action?.NewState?.Id, apiStateChangedDelegate))
            {
                await QuickWalkService.DeleteLocal(action?.NewState);
            }
        }

        /// <summary>
        /// Unlike the creation strategy, this records the reference whatever form the id has,
        /// provided the walk is found locally.
        /// </summary>
        protected override async Task AddDeferredActionReferences(DeferredAction<QuickWalk> action)
        {
            var quickWalk = await QuickWalkService.Get(action.NewState.Id);
            if (quickWalk != null)
            {
                quickWalk.DeferredActionIds.Add(action.Id);
                quickWalk.DeferredActionIds = quickWalk.DeferredActionIds.Distinct().ToList();
                action.NewState.DeferredActionIds = quickWalk.DeferredActionIds;
                await QuickWalkService.Insert(quickWalk);
            }
        }

        protected override async Task Finalize(DeferredAction<QuickWalk> action)
        {
            var quickWalk = await QuickWalkService.Get(action.NewState.Id);
            if (quickWalk != null)
            {
                // The walk is written back even when the action id was not in the list, unlike the
                // creation strategy's Finalize.
                quickWalk.DeferredActionIds.Remove(action.Id);
                quickWalk.DeferredActionIds = quickWalk.DeferredActionIds.Distinct().ToList();
                action.NewState.DeferredActionIds = quickWalk.DeferredActionIds;
                await QuickWalkService.Insert(quickWalk);
            }
        }

        protected override async Task MergeServerState(DeferredAction<QuickWalk> action, QuickWalk serverState)
        {
            await base.MergeServerState(action, serverState);
            // Setting IsDeleted after the base merge keeps the merged server copy marked as
            // deleted. A null serverState throws here.
            serverState.IsDeleted = true;
        }

        #endregion
    }
}
