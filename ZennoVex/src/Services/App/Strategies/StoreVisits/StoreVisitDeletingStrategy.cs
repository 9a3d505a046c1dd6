/*
 * Deletes a store visit as a deferred action, working only on the action's OldState snapshot. The
 * snapshot is deleted locally at once, inserted again on undo, and passed to the server for remote
 * deletion. The class derives from the default strategy rather than the mergeable one, so it
 * defines no server-state merge. It is related to CustomFormUpdate actions through the entity
 * matcher.
 */
using System.Threading.Tasks;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.StoreVisits;
using ZennoVex.Services.App.Services;
using ZennoVex.Services.App.Services.StoreVisits;
using ZennoVex.Services.App.Validators;
using ZennoVex.Services.App.Validators.StoreVisits;
using Splat;

namespace ZennoVex.Services.App.Strategies.StoreVisits
{
    [RelatesOn(DeferredActionType.CustomFormUpdate, typeof(EntityToActionMatcher<BaseStoreVisit>))]
    public class StoreVisitDeletingStrategy : DefaultDeferredActionStrategy<BaseStoreVisit, DeleteStoreVisitErrors>
    {
        public StoreVisitDeletingStrategy(DeferredActionType deferredActionType) : base(deferredActionType)
        {
        }

        IStoreVisitService StoreVisitService => Splat.Locator.Current.GetService<IStoreVisitService>();

        protected override IValidator<BaseStoreVisit, DeleteStoreVisitErrors> Validator => Splat.Locator.Current
            .GetService<IValidator<BaseStoreVisit, DeleteStoreVisitErrors>>();

        protected override IDeferrableService<BaseStoreVisit> DeferrableService => StoreVisitService;

        protected override string BuildDeferredActionTitle(DeferredAction<BaseStoreVisit> action)
        {
            // The form name comes from OldState, the only snapshot this strategy reads.
            return StringHelper.Format(AppStrings.DeferredStoreVisitActionNamePattern,
                action.OldState.CustomFormName);
        }

        protected override string GetErrorMessagePattern(DeferredAction<BaseStoreVisit> action)
        {
            return AppStrings.WasNotDeletedBecausePattern;
        }

        protected override async Task PerformLocalAction(DeferredAction<BaseStoreVisit> action)
        {
            await StoreVisitService.DeleteLocal(action.OldState);
        }

        protected override async Task UndoLocalAction(DeferredAction<BaseStoreVisit> action)
        {
            // Undo re-inserts the same OldState snapshot that PerformLocalAction deleted.
            await StoreVisitService.Insert(action.OldState);
        }

        protected override async Task PerformServerAction(DeferredAction<BaseStoreVisit> action,
            OnApiStateChangedDelegate apiStateChangedDelegate)
        {
            // Unlike the status strategies, no synchronization follows the remote call.
            await StoreVisitService.DeleteRemote(action.OldState, apiStateChangedDelegate);
        }
    }
}
