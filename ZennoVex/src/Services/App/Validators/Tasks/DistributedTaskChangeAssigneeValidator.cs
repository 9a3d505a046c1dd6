/*
 * Rejects an assignee change that leaves the assigned user equal to the old one, using
 * object.Equals so two nulls also count as equal, and marks that result silent.
 */
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.Tasks;

namespace ZennoVex.Services.App.Validators.Tasks
{
    public class DistributedTaskChangeAssigneeValidator : IValidator<DistributedTask, DistributedTaskChangeAssigneeErrors>
    {
        public Task<ValidationResult<DistributedTaskChangeAssigneeErrors>> Validate(DistributedTask oldState, DistributedTask newState)
        {
            var validationResult = new ValidationResult<DistributedTaskChangeAssigneeErrors>();
            if (Equals(oldState?.AssignedUser, newState?.AssignedUser))
            {
                validationResult.ValidationErrors.Add(DistributedTaskChangeAssigneeErrors.UnexpectedError);
                validationResult.IsSilent = true;
            }

            return Task.FromResult(validationResult);
        }
    }
}
