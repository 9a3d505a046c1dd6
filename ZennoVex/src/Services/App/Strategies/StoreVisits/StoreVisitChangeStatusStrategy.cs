/*
 * Handles a store visit's status change as a mergeable deferred action: the new status is written
 * locally, reverted on undo, and sent to the server with the visit's ConductedOn, followed by a
 * synchronization on success. A server reply is reconciled either as a single visit or as a list
 * of visits. Scheduled and InProgress are treated as the same starting point. The visit's
 * DeferredActionIds list holds the pending action between AddDeferredActionReferences and
 * Finalize.
 */
using System;
using System.Collections.Generic;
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
    public class StoreVisitChangeStatusStrategy : MergableDeferredActionStrategy<BaseStoreVisit, BaseStoreVisit,
        StoreVisitChangeStatusErrors>
    {
        public StoreVisitChangeStatusStrategy(DeferredActionType deferredActionType) : base(deferredActionType)
        {
        }

        IStoreVisitService StoreVisitService => Splat.Locator.Current.GetService<IStoreVisitService>();

        protected override IDeferrableService<BaseStoreVisit> DeferrableService => StoreVisitService;

        protected override IValidator<BaseStoreVisit, StoreVisitChangeStatusErrors> Validator => Splat
            .Locator.Current.GetService<IValidator<BaseStoreVisit, StoreVisitChangeStatusErrors>>();

        protected override string BuildDeferredActionTitle(DeferredAction<BaseStoreVisit> action)
        {
            // A missing form name does not stop the title. The exception is only created and
            // handed to TrackError, not thrown, and the title falls back to a fixed placeholder.
            if (string.IsNullOrWhiteSpace(action?.OldState?.CustomFormName))
            {
                new ArgumentNullException("StoreVisitChange old state is Empty").TrackError();
            }

            return StringHelper.Format(AppStrings.DeferredStoreVisitActionNamePattern,
                !string.IsNullOrWhiteSpace(action?.OldState?.CustomFormName)
                    ? action.OldState.CustomFormName
                    : "Empty old state");
        }

        protected override string GetErrorMessagePattern(DeferredAction<BaseStoreVisit> action)
        {
            // A null action, state or status falls to the default branch, as Scheduled does,
            // giving the not-updated message. InProgress maps to not-reopened and Completed to
            // not-created.
            switch (action?.NewState?.Status)
            {
                case StoreVisitStatus.InProgress:
                    return AppStrings.WasNotReopenedBecausePattern;
                case StoreVisitStatus.Completed:
                    return AppStrings.WasNotCreatedBecausePattern;
                case StoreVisitStatus.Scheduled:
                default:
                    return AppStrings.WasNotUpdatedBecausePattern;
            }
        }

        protected override async Task PerformLocalAction(DeferredAction<BaseStoreVisit> action)
        {
            await StoreVisitService.ChangeStatusLocal(action.NewState.Id, action.NewState.Status);
        }

        protected override async Task UndoLocalAction(DeferredAction<BaseStoreVisit> action)
        {
            await StoreVisitService.ChangeStatusLocal(action.OldState.Id, action.OldState.Status);
        }

        protected override async Task PerformServerAction(DeferredAction<BaseStoreVisit> action,
            OnApiStateChangedDelegate apiStateChangedDelegate)
        {
            // Synchronization is requested only when the remote call returns true.
            if (await StoreVisitService.ChangeStatusRemote(action?.NewState?.Id, action.NewState.Status,
                action.NewState.ConductedOn,
                apiStateChangedDelegate))
            {
                StoreVisitService.SynchronizeAsync(action.NewState?.Id);
            }
        }

        protected override async Task AddDeferredActionReferences(DeferredAction<BaseStoreVisit> action)
        {
            var storeVisit = await StoreVisitService.Get(action.NewState.Id);
            // NewState is given this same list instance, so both see the appended id before Insert
            // stores the visit.
            storeVisit.DeferredActionIds.Add(action.Id);
            action.NewState.DeferredActionIds = storeVisit.DeferredActionIds;
            await StoreVisitService.Insert(storeVisit);
        }

        protected override async Task Finalize(DeferredAction<BaseStoreVisit> action)
        {
            var storeVisit = await StoreVisitService.Get(action?.NewState?.Id);
            // If the visit is no longer stored locally, there is nothing to unregister.
            if (storeVisit == null)
            {
                return;
            }

            storeVisit.DeferredActionIds.Remove(action?.Id);
            await StoreVisitService.Insert(storeVisit);
        }

        /// <summary>
        /// A server reply may be a list of visits; each visit with the action's id is merged against
        /// the action before the generic base merge.
        /// </summary>
        protected override async Task MergeServerState<TServer>(DeferredAction<BaseStoreVisit> action, TServer serverState)
        {
            // Only an IList<StoreVisit> reply is scanned; any other reply goes straight to the
            // base merge.
            if (serverState is IList<StoreVisit> collection)
            {
                foreach (var visit in collection)
                {
                    // object.Equals compares ids by value and treats two nulls as equal, so a null
                    // visit or id matches an action whose NewState id is also null.
                    if (Equals(visit?.Id, action?.NewState?.Id))
                    {
                        await MergeServerState(action, visit);
                    }
                }
            }

            // The base merge runs for every reply, including a list after its matching entries.
            await base.MergeServerState(action, serverState);
        }

        protected override Task MergeServerState(DeferredAction<BaseStoreVisit> action, BaseStoreVisit serverState)
        {
            // Without both snapshots there is nothing to compare, so this path returns without
            // reaching the base merge.
            if (action?.OldState == null || action?.NewState == null)
            {
                return Task.CompletedTask;
            }

            // && binds tighter than ||, so this checks two pairs: server InProgress with old
            // Scheduled, or server Scheduled with old InProgress. Either mismatch becomes
            // InProgress on both sides, so the test below sees them as equal. For example, old
            // Scheduled, server InProgress and new Completed ends with the server copy Completed.
            if (serverState.Status == StoreVisitStatus.InProgress &&
                action.OldState.Status == StoreVisitStatus.Scheduled ||
                serverState.Status == StoreVisitStatus.Scheduled &&
                action.OldState.Status == StoreVisitStatus.InProgress)
            {
                action.OldState.Status = StoreVisitStatus.InProgress;
                serverState.Status = StoreVisitStatus.InProgress;
            }

            if (action.OldState.Status == serverState.Status)
            {
                serverState.Status = action.NewState.Status;
            }
            else
            {
                // When the server moved away from the starting status, the server value wins over
                // the request. For example, old Scheduled, server Completed and new InProgress
                // leaves NewState Completed.
                action.NewState.Status = serverState.Status;
            }

            return base.MergeServerState(action, serverState);
        }
    }
}
