/*
 * Accepts every attachment copy action: both states are ignored, and the result, an empty
 * ValidationResult in a completed task, carries no errors.
 */
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.DeferredActions.CustomStates;

namespace ZennoVex.Services.App.Validators.Common
{
    public class AttachmentsCopyValidator : IValidator<AttachmentsActionState, AttachmentsCopyActionErrors>
    {
        public Task<ValidationResult<AttachmentsCopyActionErrors>> Validate(AttachmentsActionState oldState, AttachmentsActionState newState)
        {
            var validationResult = new ValidationResult<AttachmentsCopyActionErrors>();
            return Task.FromResult(validationResult);
        }
    }
}
