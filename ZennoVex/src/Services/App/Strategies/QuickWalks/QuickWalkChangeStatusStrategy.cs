/*
 * Queues a quick walk's status change as a deferred action: the new status is written locally at
 * once, reverted to the old status on undo, and sent to the server, with the walk re-synchronized
 * once the server accepts it. Each action carries OldState and NewState snapshots that merging
 * reconciles with a server copy. The walk's DeferredActionIds list records pending actions;
 * AddDeferredActionReferences adds the action id to it and Finalize removes it.
 */
using System.Linq;
using System.Threading.Tasks;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.QuickWalks;
using ZennoVex.Services.App.Services;
using ZennoVex.Services.App.Services.QuickWalks;
using ZennoVex.Services.App.Validators;
using ZennoVex.Services.App.Validators.QuickWalks;
using Splat;

namespace ZennoVex.Services.App.Strategies.QuickWalks
{
    public class QuickWalkChangeStatusStrategy : MergableDeferredActionStrategy<QuickWalk, QuickWalk,
        QuickWalkChangeStatusErrors>
    {
        /// <summary>
        /// This is fetched from the Splat locator on every access rather than cached.
        /// DeferrableService and every step below go through it.
        /// </summary>
        IQuickWalkService QuickWalkService => Splat.Locator.Current.GetService<IQuickWalkService>();

        protected override IDeferrableService<QuickWalk> DeferrableService => QuickWalkService;

        protected override IValidator<QuickWalk, QuickWalkChangeStatusErrors> Validator =>
            Splat.Locator.Current
                .GetService<IValidator<QuickWalk, QuickWalkChangeStatusErrors>>();

        public QuickWalkChangeStatusStrategy(DeferredActionType deferredActionType) : base(deferredActionType)
        {
        }

        protected override string BuildDeferredActionTitle(DeferredAction<QuickWalk> action)
        {
            return StringHelper.Format(AppStrings.DeferredQuickWalkActionNamePattern,
                action.NewState.Title);
        }

        protected override string GetErrorMessagePattern(DeferredAction<QuickWalk> action)
        {
            var newStatus = action.NewState.Status;
            // Only a Submitted target uses the not-submitted message; every other target status
            // falls to the not-completed one.
            return newStatus == QuickWalkStatus.Submitted
                ? AppStrings.WasNotSubmittedBecausePattern
                : AppStrings.WasNotCompletedBecausePattern;
        }

        protected override async Task PerformLocalAction(DeferredAction<QuickWalk> action)
        {
            await QuickWalkService.ChangeStatusLocal(action.NewState.Id, action.NewState.Status);
        }

        protected override async Task UndoLocalAction(DeferredAction<QuickWalk> action)
        {
            await QuickWalkService.ChangeStatusLocal(action.NewState.Id, action.OldState.Status);
        }

        protected override async Task PerformServerAction(DeferredAction<QuickWalk> action,
            OnApiStateChangedDelegate apiStateChangedDelegate)
        {
            // Synchronize runs only when ChangeStatusRemote reports success; a false result leaves
            // the local copy untouched.
            if (await QuickWalkService.ChangeStatusRemote(
                action.NewState.Id,
                action.NewState.Status,
                apiStateChangedDelegate))
            {
                await QuickWalkService.Synchronize(action.NewState.Id, false);
            }
        }

        protected override Task MergeServerState(DeferredAction<QuickWalk> action, QuickWalk serverState)
        {
            // If the server still holds the status the action started from, nothing changed
            // remotely, so the server copy takes the requested status: old A, server A, new
            // Submitted gives server Submitted. Otherwise OldState adopts the server's status (old
            // A, server B gives old B) and NewState keeps the requested one.
            if (action.OldState.Status == serverState.Status)
            {
                serverState.Status = action.NewState.Status;
            }
            else
            {
                action.OldState.Status = serverState.Status;
            }

            return Task.CompletedTask;
        }

        protected override async Task AddDeferredActionReferences(DeferredAction<QuickWalk> action)
        {
            var quickWalk = await QuickWalkService.Get(action.NewState.Id);
            // A walk missing from local storage is skipped, leaving the action unregistered.
            if (quickWalk != null)
            {
                quickWalk.DeferredActionIds.Add(action.Id);
                // Distinct keeps the list unique if the same action id is added twice. NewState
                // then shares this list instance, and Insert stores the walk.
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
                // Remove drops only the first occurrence of the id; Distinct and Insert then keep
                // the list unique and stored.
                quickWalk.DeferredActionIds.Remove(action.Id);
                quickWalk.DeferredActionIds = quickWalk.DeferredActionIds.Distinct().ToList();
                action.NewState.DeferredActionIds = quickWalk.DeferredActionIds;
                await QuickWalkService.Insert(quickWalk);
            }
        }
    }
}
