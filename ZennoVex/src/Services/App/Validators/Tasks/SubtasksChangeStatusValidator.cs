/*
 * Decides which errors a subtask status change produces and returns them in a ValidationResult.
 * Validate loads the subtask's distributed task, checks the role's permission, then compares the
 * target status with the old one. After that it adds errors about the task itself. The task,
 * permission and subtask services are fetched through Splat's Locator inside the property getters.
 * Some errors mark the result silent, but that flag is cleared at the end once two or more errors
 * have gathered.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Splat;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Services.Tasks;
using ZennoVex.Services.Utilities.Permissions;

namespace ZennoVex.Services.App.Validators.Tasks
{
    /// <summary>
    /// Validates a subtask status change; an unknown status throws.
    /// </summary>
    public class SubtasksChangeStatusValidator : IValidator<Subtask, SubtaskChangeStatusErrors>
    {
        /// <summary>
        /// Each read calls Locator.Current again, and no field keeps the result.
        /// </summary>
        private IDistributedTaskService DistributedTaskService
        {
            get
            {
                return Locator.Current.GetService<IDistributedTaskService>();
            }
        }

        private IPermissionService PermissionService
        {
            get
            {
                return Locator.Current.GetService<IPermissionService>();
            }
        }

        private ISubtaskService SubtaskService
        {
            get
            {
                return Locator.Current.GetService<ISubtaskService>();
            }
        }

        /// <summary>
        /// oldState supplies TaskId, the old status and StartDate. newState supplies the role, the
        /// target status, the due date and IsValidationNeeded.
        /// </summary>
        public async Task<ValidationResult<SubtaskChangeStatusErrors>> Validate(Subtask oldState, Subtask newState)
        {
            // The task may be null; the missing-task error is only reported after the status
            // switch.
            var task = await DistributedTaskService.Get(oldState.TaskId);
            var validationResult = new ValidationResult<SubtaskChangeStatusErrors>();

            // Missing permission short-circuits so no other error is reported.
            if (!PermissionService.HasSubtaskChangeStatusPermission(newState.Role))
            {
                validationResult.ValidationErrors.Add(SubtaskChangeStatusErrors.NoPermissions);

                return validationResult;
            }

            switch (newState.Status)
            {
                case SubtaskStatus.Open:
                    if (oldState.Status == SubtaskStatus.Open)
                    {
                        validationResult.ValidationErrors.Add(SubtaskChangeStatusErrors.TaskAlreadyReopened);
                        validationResult.IsSilent = true;
                    }

                    break;
                case SubtaskStatus.Closed:
                    if (oldState.Status == SubtaskStatus.Closed)
                    {
                        validationResult.ValidationErrors.Add(SubtaskChangeStatusErrors.TaskAlreadyCompleted);
                        validationResult.IsSilent = true;
                    }
                    else if (task?.Parent?.RequireSequentialCompletionOfSubtasks == true)
                    {
                        // Reached only when the parent's sequential flag is true, which means task
                        // is not null here, so task.Id can be read directly.
                        var incompleteSubtasks = await SubtaskService.GetAllByTaskIdAndStatus(task.Id, SubtaskStatus.Open);

                        // A missing due date counts as the default DateTime, so an open subtask
                        // with no due date is always earlier and blocks closing a dated subtask.
                        if (newState.IsValidationNeeded && incompleteSubtasks.Any(x => x.DueDate.GetValueOrDefault() < newState.DueDate.GetValueOrDefault()))
                        {
                            validationResult.ValidationErrors.Add(SubtaskChangeStatusErrors.SubtasksShouldBeSequencedByDueDate);
                        }
                    }

                    // Runs for every move to Closed, even from Closed. For example, old status
                    // Closed, a StartDate of tomorrow and the allow flag not true give
                    // TaskAlreadyCompleted plus FutureStartDate. The count is then 2, so IsSilent
                    // ends false.
                    if (oldState.StartDate > DateTime.Now && task?.Parent?.AllowCompleteBeforeStartDate != true)
                    {
                        validationResult.ValidationErrors.Add(SubtaskChangeStatusErrors.FutureStartDate);
                    }

                    break;
                case SubtaskStatus.Archive:
                    if (oldState.Status == SubtaskStatus.Archive)
                    {
                        validationResult.ValidationErrors.Add(SubtaskChangeStatusErrors.TaskAlreadyMarkedAsNa);
                        validationResult.IsSilent = true;
                    }

                    break;
                default:
                    // Any status other than Open, Closed or Archive throws here, before the
                    // missing-task check.
                    throw new ArgumentOutOfRangeException();
            }

            // Comes after the status switch, so a missing task can be reported together with the
            // status errors collected above.
            if (task == null)
            {
                validationResult.ValidationErrors.Add(SubtaskChangeStatusErrors.DistributedTaskNotAvailable);

                return validationResult;
            }

            // Pending deferred actions suppress the closed-parent error.
            if (!task.DeferredActionIds.Any())
            {
                // Either the task's own ForceClosed status or a Closed parent gives the same
                // ParentTaskForceClosed error.
                if (task.Status == DistributedTaskStatus.ForceClosed || task.Parent?.Status == CorporateTaskStatus.Closed)
                {
                    validationResult.ValidationErrors.Add(SubtaskChangeStatusErrors.ParentTaskForceClosed);
                    validationResult.IsSilent = true;
                }
            }
            // Several errors together are always shown, even when each was marked silent.
            if (validationResult.ValidationErrors.Count > 1)
            {
                validationResult.IsSilent = false;
            }

            return validationResult;
        }
    }
}
