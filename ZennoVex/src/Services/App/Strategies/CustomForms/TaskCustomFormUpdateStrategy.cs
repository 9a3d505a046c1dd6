/*
 * Runs a deferred update of a custom form answered inside a task requirement. The form travels in
 * a TaskCustomFormActionState together with its RequirementId and ParentId. Local apply and undo
 * write the form and switch the requirement between Completed and NotCompleted, but only when some
 * field differs from the old form. The server step trims the form and, if any field remains, sends
 * it with the parent and requirement ids, then resynchronizes distributed tasks when a non-empty
 * id comes back. Merges accept either a whole action state or a bare CustomForm.
 */
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models;
using ZennoVex.Models.CustomForms;
using ZennoVex.Providers;
using ZennoVex.Resources;
using ZennoVex.Services.Api.Core;
using ZennoVex.Services.Api.Extensions;
using ZennoVex.Services.App.Extensions;
using ZennoVex.Services.App.Models.CustomForms;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.DeferredActions.CustomStates;
using ZennoVex.Services.App.Models.Tasks.Requirements;
using ZennoVex.Services.App.Services;
using ZennoVex.Services.App.Services.CustomForms;
using ZennoVex.Services.App.Services.DeferredActions.States;
using ZennoVex.Services.App.Services.Tasks;
using ZennoVex.Services.App.Services.Tasks.Requirements;
using ZennoVex.Services.App.Validators;
using ZennoVex.Services.App.Validators.CustomForms;
using Splat;

namespace ZennoVex.Services.App.Strategies.CustomForms
{
    [Matcher(typeof(TaskCustomFormInfoToTaskCustomFormInfoMatcher))]
    public class TaskCustomFormUpdateStrategy : MergableDeferredActionStrategy<TaskCustomFormActionState, TaskCustomFormActionState, TaskCustomFromUpdateErrors>
    {
        /// <summary>
        /// Like the other service properties, this resolves from the Splat locator on every access.
        /// </summary>
        protected IDistributedTaskService DistributedTaskService => Locator.Current.GetService<IDistributedTaskService>();

        protected IRequirementService RequirementService => Locator.Current.GetService<IRequirementService>();
        private ICustomFormService CustomFormService => Locator.Current.GetService<ICustomFormService>();

        protected override IValidator<TaskCustomFormActionState, TaskCustomFromUpdateErrors> Validator => Locator.Current.GetService<IValidator<TaskCustomFormActionState, TaskCustomFromUpdateErrors>>();

        /// <summary>
        /// Deferred persistence goes through the action-state service rather than
        /// CustomFormService, unlike the store-visit strategy.
        /// </summary>
        protected override IDeferrableService<TaskCustomFormActionState> DeferrableService => Locator.Current.GetService<ITaskCustomFormActionStateService>();

        public TaskCustomFormUpdateStrategy(DeferredActionType deferredActionType) : base(deferredActionType) { }

        protected override string BuildDeferredActionTitle(DeferredAction<TaskCustomFormActionState> action) => AppStrings.DeferredCustomFormUpdateName;

        protected override string GetErrorMessagePattern(DeferredAction<TaskCustomFormActionState> action) => AppStrings.WasNotSubmittedBecausePattern;

        protected override Task<bool> HandleError(DeferredAction<TaskCustomFormActionState> action, ApiErrorInfo apiErrorInfo) => Task.FromResult(false);

        protected override async Task PerformLocalAction(DeferredAction<TaskCustomFormActionState> action)
        {
            // OldState may be null, in which case AnyFieldsChanged receives null. The requirement
            // is marked Completed only together with the form write.
            if(action.NewState.CustomForm.AnyFieldsChanged(action.OldState?.CustomForm))
            {
                await CustomFormService.UpdateLocal(action.NewState.CustomForm);
                await RequirementService.ChangeStatusLocal(action.NewState.RequirementId, RequirementStatus.Completed);
            }
        }

        protected override async Task UndoLocalAction(DeferredAction<TaskCustomFormActionState> action)
        {
            // Undo uses the same change test as PerformLocalAction, so it reverts exactly when
            // that step acted: the old form is written back and the requirement returns to
            // NotCompleted.
            if (action.NewState.CustomForm.AnyFieldsChanged(action.OldState?.CustomForm))
            {
                await CustomFormService.UpdateLocal(action.OldState?.CustomForm);
                await RequirementService.ChangeStatusLocal(action.NewState.RequirementId, RequirementStatus.NotCompleted);
            }
        }

        protected override async Task PerformServerAction(DeferredAction<TaskCustomFormActionState> action, OnApiStateChangedDelegate apiStateChangedDelegate)
        {
            // NewState's form is trimmed against the old form in place, since the return value is
            // not used.
            action.NewState.CustomForm.MinimizeForm(action.OldState?.CustomForm);

            // taskId stays null when no fields remain. Only a non-empty returned string triggers
            // the resync below.
            string taskId = null;
            if (action.NewState.CustomForm.Sections.Any(section => section.Fields.Any()))
            {
                taskId = await CustomFormService.UpdateRemote(action.NewState.CustomForm, action.NewState.ParentId, action.NewState.RequirementId, action.CreateRequestMetaInfo(), apiStateChangedDelegate);
            }
            else
                apiStateChangedDelegate?.Invoke(null, new ApiState());

            if (!string.IsNullOrEmpty(taskId))
            {
                // The sync is keyed by the form's Id, not by the returned taskId.
                await DistributedTaskService.SynchronizeAsync(action.NewState.CustomForm.Id);
            }
        }

        /// <summary>
        /// The object cast lets a pattern test run on the unconstrained TServer. A CustomForm is
        /// merged directly, with ParentId shown as the task in the alert. Any other type goes to
        /// the base implementation.
        /// </summary>
        protected override async Task MergeServerState<TServer>(DeferredAction<TaskCustomFormActionState> action, TServer serverState)
        {
            if ((object)serverState is CustomForm customForm)
                await MergeServerState(action.NewState?.CustomForm, action.OldState?.CustomForm, customForm, action.NewState?.ParentId);
            else
                await base.MergeServerState(action, serverState);
        }

        /// <summary>
        /// Unwraps the form from the server action state and reuses the private merge below.
        /// </summary>
        protected override async Task MergeServerState(DeferredAction<TaskCustomFormActionState> action, TaskCustomFormActionState serverActionState) => await MergeServerState(action.NewState?.CustomForm, action.OldState?.CustomForm, serverActionState.CustomForm, action.NewState?.ParentId);

        /// <summary>
        /// Runs synchronously behind a Task signature. newState must be non-null because
        /// MergeServerState is called on it directly. An alert naming the form and task appears
        /// only when that merge returns true.
        /// </summary>
        private Task MergeServerState(CustomForm newState, CustomForm oldState, CustomForm serverState, string taskId)
        {
            if (newState.MergeServerState(oldState, serverState))
            {
                UserDialogs.Instance.Alert($"{AppStrings.SomeAnswers} {newState?.Name} " +
                $"{AppStrings.From.ToLower()} {AppStrings.Task} {taskId} {AppStrings.AnswersAlreadyCompleted}", AppStrings.Warning);
            }

            return Task.CompletedTask;
        }

        protected override async Task Finalize(DeferredAction<TaskCustomFormActionState> action)
        {
            // The form is looked up as a Tasks-type form. The action id is removed from the stored
            // copy and from the action's own copy, and the stored copy is saved. The same is then
            // done on the requirement found by RequirementId. None of the lists are null-checked
            // here, so each must exist.
            var customForm = await CustomFormService.Get(action.NewState.CustomForm.Id, CustomFormType.Tasks);
            if (customForm != null)
            {
                customForm.DeferredActionIds.Remove(action.Id);
                action.NewState.CustomForm.DeferredActionIds.Remove(action.Id);
                await CustomFormService.Insert(customForm);
            }

            var requirement = await RequirementService.Get(action.NewState.RequirementId);
            if (requirement != null)
            {
                requirement.DeferredActionIds.Remove(action.Id);
                await RequirementService.Insert(requirement);
            }
        }

        protected override async Task AddDeferredActionReferences(DeferredAction<TaskCustomFormActionState> action)
        {
            // Mirrors Finalize: the action id is added to the stored form, the action's copy and
            // the requirement, each saved with Insert, so Finalize can remove it.
            var customForm = await CustomFormService.Get(action.NewState.CustomForm.Id, CustomFormType.Tasks);
            if (customForm != null)
            {
                customForm.DeferredActionIds.Add(action.Id);
                action.NewState.CustomForm.DeferredActionIds.Add(action.Id);
                await CustomFormService.Insert(customForm);
            }
            var requirement = await RequirementService.Get(action.NewState.RequirementId);
            if (requirement != null)
            {
                requirement.DeferredActionIds.Add(action.Id);
                await RequirementService.Insert(requirement);
            }
        }
    }
}
