/*
 * Runs a deferred status change for a single distributed task. The local status is set from
 * NewState, and an undo re-applies the status from OldState. The server call sends NewState, and
 * the server's copy is reconciled with the local change before use. AddDeferredActionReferences
 * records the action id on the stored task and on its parent corporate task, and Finalize removes
 * it again. The RelatesOn attributes link this strategy to subtask, requirement and custom-form
 * action types, each through the named matcher type.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Providers;
using ZennoVex.Resources;
using ZennoVex.Services;
using ZennoVex.Services.Api.Core;
using ZennoVex.Services.App.Extensions;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Services;
using ZennoVex.Services.App.Services.Tasks;
using ZennoVex.Services.App.Services.Tasks.Requirements;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.Services.App.Validators;
using ZennoVex.Services.App.Validators.Tasks;
using ZennoVex.Services.App.Services.StoreVisits;
using ToastNotifier = ZennoVex.Providers.ToastNotifier;

namespace ZennoVex.Services.App.Strategies.Tasks
{
    /// <summary>
    /// Each attribute pairs a related deferred action type with a matcher type, and the three
    /// requirement action types share the same matcher.
    /// </summary>
    [RelatesOn(DeferredActionType.SubtasksChangeStatus, typeof(EntityToActionMatcher<DistributedTask>))]
    [RelatesOn(DeferredActionType.RequirementWorkEffortCompletion, typeof(Requirements.DistributedTaskToRequirementActionMatcher))]
    [RelatesOn(DeferredActionType.RequirementRatingCompletion, typeof(Requirements.DistributedTaskToRequirementActionMatcher))]
    [RelatesOn(DeferredActionType.RequirementCompletion, typeof(Requirements.DistributedTaskToRequirementActionMatcher))]
    [RelatesOn(DeferredActionType.TaskCustomFormUpdate, typeof(DistributedTaskToTaskCustomFormMatcher))]
    public class DistributedTaskChangeStatusStrategy : MergableDeferredActionStrategy<DistributedTask, DistributedTask, DistributedTaskChangeStatusErrors>
    {
        /// <summary>
        /// These properties resolve the service from the Splat locator on every access rather than
        /// holding a reference.
        /// </summary>
        private IDistributedTaskService DistributedTaskService => Locator.Current.GetService<IDistributedTaskService>();
        private ICorporateTaskService CorporateTaskService => Locator.Current.GetService<ICorporateTaskService>();
        private IStoreVisitService StoreVisitService => Locator.Current.GetService<IStoreVisitService>();
        private IUserProfileService UserProfileService => Locator.Current.GetService<IUserProfileService>();

        protected override IValidator<DistributedTask, DistributedTaskChangeStatusErrors> Validator => Locator.Current.GetService<IValidator<DistributedTask, DistributedTaskChangeStatusErrors>>();
        protected override IDeferrableService<DistributedTask> DeferrableService => DistributedTaskService;

        public DistributedTaskChangeStatusStrategy(DeferredActionType deferredActionType) : base(deferredActionType) { }

        protected override string BuildDeferredActionTitle(DeferredAction<DistributedTask> action)
        {
            // The null-conditional chain passes null to Format when the action or its new state is
            // missing, instead of throwing.
            return AppStrings.DeferredTaskActionNamePattern.Format(action?.NewState?.Title);
        }

        protected override string GetErrorMessagePattern(DeferredAction<DistributedTask> action)
        {
            // The pattern is chosen by the target status, so a reopen is reported as "not
            // reopened"; a null status or any other value falls back to the completed pattern.
            switch (action?.NewState?.Status)
            {
                case DistributedTaskStatus.NotComplete:
                    return AppStrings.WasNotReopenedBecausePattern;
                case DistributedTaskStatus.Complete:
                    return AppStrings.WasNotCompletedBecausePattern;
                case DistributedTaskStatus.NA:
                    return AppStrings.WasNotMarkedAsNaBecausePattern;
            }
            return AppStrings.WasNotCompletedBecausePattern;
        }

        protected override async Task PerformLocalAction(DeferredAction<DistributedTask> action)
        {
            await UpdateStatus(action.NewState, action.LocalChangeOnly);
        }

        private async Task UpdateStatus(DistributedTask task, bool localChangeOnly)
        {
            // A null task is skipped, so undoing an action that has no OldState changes nothing
            // locally.
            if (task == null)
            {
                return;
            }

            await DistributedTaskService.ChangeStatusLocal(task.Id, task.Status);
        }

        protected override async Task UndoLocalAction(DeferredAction<DistributedTask> action)
        {
            await UpdateStatus(action.OldState, action.LocalChangeOnly);
        }

        protected override Task MergeServerState(DeferredAction<DistributedTask> action, DistributedTask serverState)
        {
            // Without an OldState it cannot tell whether the server moved on, so the server copy
            // is left as received.
            if (action?.OldState == null)
            {
                return Task.CompletedTask;
            }

            // If the server still holds the pre-change status, the local change has not been
            // overridden, and the server copy takes the new status. For example, old NotComplete,
            // new Complete and server NotComplete gives a server copy showing Complete with a
            // completion stamp. A server status of NA instead replaces OldState.Status, so an undo
            // restores NA.
            if (action.OldState.Status == serverState.Status)
            {
                serverState.Status = action.NewState.Status;
                if (action.NewState.Status != DistributedTaskStatus.NotComplete)
                {
                    // Complete and NA both get a completion stamp, using local time with its kind
                    // cleared to Unspecified and the current profile as the completer.
                    serverState.CompletedAt = DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified);
                    serverState.CompletedBy = UserProfileService.Profile;
                }
            }
            else
            {
                action.OldState.Status = serverState.Status;
            }
            return Task.CompletedTask;
        }

        protected override async Task PerformServerAction(DeferredAction<DistributedTask> action, OnApiStateChangedDelegate apiStateChangedDelegate)
        {
            await DistributedTaskService.ChangeStatusRemote(action.NewState, apiStateChangedDelegate);
        }

        protected override async Task<bool> HandleError(DeferredAction<DistributedTask> action, ApiErrorInfo apiErrorInfo)
        {
            // Only BadRequest is handled: the task is re-synchronized from the server, and true is
            // returned; every other error returns false.
            if (apiErrorInfo.ApiError == ApiError.BadRequest)
            {
                await DistributedTaskService.SynchronizeAsync(action.NewState.Id);
                // The store visit is synchronized only when the task carries one with an id.
                if (action.NewState?.StoreVisit?.Id != null)
                {
                    await StoreVisitService.SynchronizeAsync(action.NewState?.StoreVisit?.Id);
                }
                return true;
            }

            return false;
        }

        protected override void OnSuccess(DeferredAction<DistributedTask> action)
        {
            // The toast is shown only on the first attempt, so a success after retries raises no
            // notification.
            if (action.RetriesCount == 0)
            {
                AppStrings.Successful.ToToast(ToastNotifier.ToastType.Info);
            }
        }

        protected override async Task MergeServerState<TServer>(DeferredAction<DistributedTask> action, TServer serverState)
        {
            // When the server state is the parent corporate task, its PercentComplete is taken
            // from the locally stored copy. When OldState is known, its statistics are also
            // shifted from the old status to the new one.
            if (serverState is CorporateTask preDistributedTask)
            {
                var corporateTask = await CorporateTaskService.Get(preDistributedTask.Id);
                if (corporateTask != null)
                {
                    preDistributedTask.PercentComplete = corporateTask.PercentComplete;
                }

                if (action.OldState != null)
                {
                    preDistributedTask.TaskStatistic?.UpdateStatistic(action.OldState.Status, action.NewState.Status);
                }
            }

            if (serverState is QuickTask quickTask)
            {
                // The status is carried over by ordinal, so the QuickTaskStatus member at the same
                // position as the DistributedTaskStatus value is used.
                var status = action.NewState.Status.Ordinal().ConvertToEnum<QuickTaskStatus>();
                quickTask.Status = status;
            }
        }

        protected override async Task AddDeferredActionReferences(DeferredAction<DistributedTask> action)
        {
            var task = await DistributedTaskService.Get(action.NewState.Id);
            if (task != null)
            {
                // Distinct keeps a re-registered action from being listed twice. The list is also
                // copied into NewState so that later saves of NewState keep the reference.
                task.DeferredActionIds.Add(action.Id);
                task.DeferredActionIds = task.DeferredActionIds.Distinct().ToList();
                action.NewState.DeferredActionIds = task.DeferredActionIds;
                await DistributedTaskService.Insert(task);
            }

            // The parent corporate task also records the action id, but only when a stored parent
            // is found.
            var parentTask = await CorporateTaskService.Get(action.NewState.Parent?.Id);
            if (parentTask != null)
            {
                parentTask.DeferredActionIds.Add(action.Id);
                parentTask.DeferredActionIds = parentTask.DeferredActionIds.Distinct().ToList();
                await CorporateTaskService.Insert(parentTask);
            }
        }

        protected override async Task Finalize(DeferredAction<DistributedTask> action)
        {
            if (action?.NewState == null)
            {
                return;
            }

            var currentTask = await DistributedTaskService.Get(action.NewState.Id);
            // Finalize is the reverse of AddDeferredActionReferences: it removes the id from the
            // stored task and copies the list back into NewState.
            if (currentTask?.DeferredActionIds != null)
            {
                currentTask.DeferredActionIds.Remove(action.Id);
                currentTask.DeferredActionIds = currentTask.DeferredActionIds.Distinct().ToList();
                action.NewState.DeferredActionIds = currentTask.DeferredActionIds;
                await DistributedTaskService.Insert(currentTask);
            }

            var parentTask = await CorporateTaskService.Get(action.NewState.Parent?.Id);
            if (parentTask?.DeferredActionIds != null)
            {
                parentTask.DeferredActionIds.Remove(action.Id);
                parentTask.DeferredActionIds = parentTask.DeferredActionIds.Distinct().ToList();
                // The parent's updated list is copied into NewState.Parent only when that object
                // already has a list.
                if (action.NewState.Parent?.DeferredActionIds != null)
                {
                    action.NewState.Parent.DeferredActionIds = parentTask.DeferredActionIds;
                }
                await CorporateTaskService.Insert(parentTask);
            }
        }

    }
}
