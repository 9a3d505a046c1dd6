/*
 * Validates a distributed task's status change, gathering every failed rule: linked store visit
 * completion, a repeat of the current status, assignment and start-date rules for completion, then
 * force-closed task and closed parent. Repeat-status errors mark the result silent, and more than
 * one error makes it non-silent again.
 */
using System;
using System.Threading.Tasks;
using Splat;
using ZennoVex.Services.App.Models.StoreVisits;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Services.UserProfiles;

namespace ZennoVex.Services.App.Validators.Tasks
{
    public class DistributedTaskChangeStatusValidator : IValidator<DistributedTask, DistributedTaskChangeStatusErrors>
    {

        private IUserProfileService UserProfileService
        {
            get
            {
                return Locator.Current.GetService<IUserProfileService>();
            }
        }

        public Task<ValidationResult<DistributedTaskChangeStatusErrors>> Validate(DistributedTask oldState,
            DistributedTask newState)
        {
            var validationResult = new ValidationResult<DistributedTaskChangeStatusErrors>();
            // Every later check reads newState.Status, so a null newState returns early with only
            // UnexpectedError.
            if (newState == null)
            {
                validationResult.ValidationErrors.Add(DistributedTaskChangeStatusErrors.UnexpectedError);
                return Task.FromResult(validationResult);
            }

            if (oldState?.Parent != null)
            {
                // For a subtask with a store visit, or whose parent is a store-visit task,
                // completion fails unless the visit's status is Completed; with parent
                // IsStoreVisit true and StoreVisit null, the status reads as null, so completion
                // is blocked.
                if (oldState.StoreVisit != null || oldState.Parent.IsStoreVisit)
                {
                    if (oldState == null || oldState.StoreVisit?.Status != StoreVisitStatus.Completed)
                    {
                        if (newState.Status == DistributedTaskStatus.Complete)
                        {
                            validationResult.ValidationErrors.Add(DistributedTaskChangeStatusErrors.LinkedStoreVisitNotCompleted);
                        }
                    }
                }
            }

            switch (newState.Status)
            {
                case DistributedTaskStatus.NotComplete:
                    if (oldState?.Status == DistributedTaskStatus.NotComplete)
                    {
                        validationResult.ValidationErrors.Add(DistributedTaskChangeStatusErrors.TaskAlreadyReopened);
                        validationResult.IsSilent = true;
                    }
                    break;
                case DistributedTaskStatus.Complete:
                    if (oldState?.Status == DistributedTaskStatus.Complete)
                    {
                        validationResult.ValidationErrors.Add(DistributedTaskChangeStatusErrors.TaskAlreadyCompleted);
                        validationResult.IsSilent = true;
                    }

                    // A null oldState counts as unassigned, so with RequireTaskToBeAssigned on,
                    // completing reports TaskShouldBeAssigned.
                    if (oldState?.AssignedUser == null && UserProfileService.Settings.UserSettings.RequireTaskToBeAssigned)
                    {
                        validationResult.ValidationErrors.Add(DistributedTaskChangeStatusErrors.TaskShouldBeAssigned);
                    }

                    // The lifted comparison is false for a null StartDate, so only a known future
                    // start blocks; the parent flag must be exactly true to allow it, so a missing
                    // parent also blocks.
                    if (oldState?.StartDate > DateTime.Now && oldState.Parent?.AllowCompleteBeforeStartDate != true)
                    {
                        validationResult.ValidationErrors.Add(DistributedTaskChangeStatusErrors.FutureStartDate);
                    }

                    break;
                case DistributedTaskStatus.NA:
                    if (oldState?.Status == DistributedTaskStatus.NA)
                    {
                        validationResult.ValidationErrors.Add(DistributedTaskChangeStatusErrors.TaskAlreadyMarkedAsNA);
                        validationResult.IsSilent = true;
                    }
                    break;
                default:
                    break;
            }

            if (oldState?.Status == DistributedTaskStatus.ForceClosed)
            {
                if (newState.Status == DistributedTaskStatus.ForceClosed)
                {
                    validationResult.ValidationErrors.Add(DistributedTaskChangeStatusErrors.TaskAlreadyForceClosed);
                    validationResult.IsSilent = true;
                }
                else
                {
                    validationResult.ValidationErrors.Add(DistributedTaskChangeStatusErrors.TaskForceClosed);
                }
            }

            if ((oldState?.Parent?.Status == CorporateTaskStatus.Closed))
            {
                validationResult.ValidationErrors.Add(DistributedTaskChangeStatusErrors.ParentTaskForceClosed);
            }

            // Example: reopening an already reopened task under a closed parent gives
            // TaskAlreadyReopened plus ParentTaskForceClosed, so the count of 2 clears IsSilent.
            if (validationResult.ValidationErrors.Count > 1)
            {
                validationResult.IsSilent = false;
            }

            return Task.FromResult(validationResult);

        }
    }
}
