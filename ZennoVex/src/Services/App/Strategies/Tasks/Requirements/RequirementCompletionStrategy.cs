/*
 * Completes a task requirement as a mergeable deferred action: its status is changed locally, set
 * back to the old status on undo, and sent to the server. A requirement belongs to a distributed
 * task through TaskId. The pending action id is recorded on both the requirement and that task,
 * and Finalize removes it from both. The rating and work-effort strategies derive from this class
 * and reuse its status steps and merge.
 */
using System.Threading.Tasks;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.Tasks.Requirements;
using ZennoVex.Services.App.Services;
using ZennoVex.Services.App.Services.Tasks;
using ZennoVex.Services.App.Services.Tasks.Requirements;
using ZennoVex.Services.App.Validators;
using ZennoVex.Services.App.Validators.Tasks.Requirements;
using Splat;

namespace ZennoVex.Services.App.Strategies.Tasks.Requirements
{
    [RelatesOn(DeferredActionType.AttachmentsDelete, typeof(RequirementToAttachmentActionMatcher))]
    [RelatesOn(DeferredActionType.AttachmentsUpload, typeof(RequirementToAttachmentActionMatcher))]
    public class RequirementCompletionStrategy : MergableDeferredActionStrategy<Requirement, Requirement,
        CompleteRequirementErrors>
    {
        /// <summary>
        /// This is protected so the derived strategies can make their own requirement calls. Like
        /// the task service, it is fetched from the Splat locator on each access.
        /// </summary>
        protected IRequirementService RequirementService => Splat.Locator.Current.GetService<IRequirementService>();
        IDistributedTaskService DistributedTaskService => Splat.Locator.Current.GetService<IDistributedTaskService>();

        protected override IValidator<Requirement, CompleteRequirementErrors> Validator =>
            Splat.Locator.Current
                .GetService<IValidator<Requirement, CompleteRequirementErrors>>();

        protected override IDeferrableService<Requirement> DeferrableService => RequirementService;

        public RequirementCompletionStrategy(DeferredActionType deferredActionType) : base(deferredActionType)
        {
        }

        protected override async Task AddDeferredActionReferences(DeferredAction<Requirement> action)
        {
            var requirement = await RequirementService.Get(action.NewState.Id);
            // The requirement and the task are handled independently: either may be missing
            // locally and the other is still updated.
            if (requirement != null)
            {
                requirement.DeferredActionIds.Add(action.Id);
                // NewState shares the stored requirement's list instance before Insert writes the
                // requirement back.
                action.NewState.DeferredActionIds = requirement.DeferredActionIds;
                await RequirementService.Insert(requirement);
            }

            var task = await DistributedTaskService.Get(action.NewState.TaskId);
            if (task != null)
            {
                task.DeferredActionIds.Add(action.Id);
                await DistributedTaskService.Insert(task);
            }
        }

        protected override string BuildDeferredActionTitle(DeferredAction<Requirement> action)
        {
            return StringHelper.Format(AppStrings.DeferredRequirementActionNamePattern, action?.NewState?.Title);
        }

        protected override string GetErrorMessagePattern(DeferredAction<Requirement> action)
        {
            return AppStrings.WasNotCompletedBecausePattern;
        }

        protected override async Task PerformLocalAction(DeferredAction<Requirement> action)
        {
            await UpdateStatus(action.NewState);
        }

        /// <summary>
        /// Perform and undo share this helper and differ only in passing NewState or OldState.
        /// </summary>
        async Task UpdateStatus(Requirement requirement)
        {
            await RequirementService.ChangeStatusLocal(requirement.Id, requirement.Status);
        }

        protected override async Task UndoLocalAction(DeferredAction<Requirement> action)
        {
            await UpdateStatus(action.OldState);
        }

        protected override Task MergeServerState(DeferredAction<Requirement> action, Requirement serverState)
        {
            // This check must precede CopyPropertiesFrom, since afterwards OldState would already
            // match the server and a remote change could not be seen. If the server moved from the
            // starting status, NewState adopts it: old A, server B and new C gives NewState B.
            if (action.OldState.Status != serverState.Status)
            {
                action.NewState.Status = serverState.Status;
            }

            // OldState is refreshed from the server copy, and the server copy then takes
            // NewState's status: old A, server A and new C leaves the server copy C.
            action.OldState.CopyPropertiesFrom(serverState);
            serverState.Status = action.NewState.Status;

            return Task.CompletedTask;
        }

        protected override async Task PerformServerAction(DeferredAction<Requirement> action,
            OnApiStateChangedDelegate apiStateChangedDelegate)
        {
            // The whole NewState goes to the remote call, not just its status.
            await RequirementService.ChangeStatusRemote(action.NewState,
                apiStateChangedDelegate);
        }

        protected override async Task Finalize(DeferredAction<Requirement> action)
        {
            var requirement = await RequirementService.Get(action.NewState.Id);
            if (requirement != null)
            {
                requirement.DeferredActionIds.Remove(action.Id);
                await RequirementService.Insert(requirement);
            }

            var task = await DistributedTaskService.Get(action.NewState.TaskId);
            if (task != null)
            {
                task.DeferredActionIds.Remove(action.Id);
                await DistributedTaskService.Insert(task);
            }
        }
    }
}
