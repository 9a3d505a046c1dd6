/*
 * Validates task custom form updates without any checks: both states are ignored, and the result,
 * returned as an already completed task, never contains errors.
 */
using System.Threading.Tasks;
using Splat;
using ZennoVex.Services.App.Models.DeferredActions.CustomStates;
using ZennoVex.Services.App.Services.Tasks;

namespace ZennoVex.Services.App.Validators.CustomForms
{
    public class TaskCustomFormUpdateValidator : IValidator<TaskCustomFormActionState, TaskCustomFromUpdateErrors>
    {
        private IDistributedTaskService DistributedTaskService => Locator.Current.GetService<IDistributedTaskService>();

        public Task<ValidationResult<TaskCustomFromUpdateErrors>> Validate(
            TaskCustomFormActionState oldActionState,
            TaskCustomFormActionState newActionState)
        {
            var validationResult = new ValidationResult<TaskCustomFromUpdateErrors>();

            return Task.FromResult(validationResult);
        }
    }
}
