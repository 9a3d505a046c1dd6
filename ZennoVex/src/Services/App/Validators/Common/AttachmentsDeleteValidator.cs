/*
 * Accepts every attachment delete action: both states are ignored, and the result, an empty
 * ValidationResult in a completed task, carries no errors.
 */
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.DeferredActions.CustomStates;

namespace ZennoVex.Services.App.Validators.Common
{
    public class AttachmentsDeleteValidator : IValidator<AttachmentsActionState, AttachmentsDeleteActionErrors>
    {
        public Task<ValidationResult<AttachmentsDeleteActionErrors>> Validate(AttachmentsActionState oldState, AttachmentsActionState newState)
        {
            var validationResult = new ValidationResult<AttachmentsDeleteActionErrors>();
            return Task.FromResult(validationResult);
        }
    }
}
