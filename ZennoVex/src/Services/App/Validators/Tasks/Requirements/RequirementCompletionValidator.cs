/*
 * Validates completing a requirement: an already completed file upload is rejected silently, and
 * rating and work-effort requirements must carry a value, while other types pass the type checks.
 * More than one error makes the result non-silent.
 */
using System.Threading.Tasks;
using ZennoVex.Extensions;
using ZennoVex.Services.App.Models.Tasks.Requirements;

namespace ZennoVex.Services.App.Validators.Tasks.Requirements
{
    public class RequirementCompletionValidator : IValidator<Requirement, CompleteRequirementErrors>
    {
        public Task<ValidationResult<CompleteRequirementErrors>> Validate(Requirement oldState, Requirement newState)
        {
            var validationResult = new ValidationResult<CompleteRequirementErrors>();
            // This reads the old state's type, while the switch below reads the new state's type.
            if (oldState.Type == RequirementType.FileUpload && oldState.Status == RequirementStatus.Completed)
            {
                validationResult.ValidationErrors.Add(CompleteRequirementErrors.RequirementAlreadyCompleted);
                validationResult.IsSilent = true;
            }

            switch (newState.Type)
            {
                case RequirementType.QualityRating:
                    // Any rating that converts below 1, such as 0, counts as not set.
                    if (newState.Value.ToInt() < 1)
                    {
                        validationResult.ValidationErrors.Add(CompleteRequirementErrors.RatingNotSet);
                    }

                    break;
                case RequirementType.ActualWorkEffort:
                    // Work effort is checked only for null here.
                    if (newState.Value == null)
                    {
                        validationResult.ValidationErrors.Add(CompleteRequirementErrors.WorkEffortNotSet);
                    }

                    break;
                case RequirementType.CustomForm:
                    break;
                case RequirementType.Comment:
                    break;
                case RequirementType.FileUpload:
                    break;
            }

            if (validationResult.ValidationErrors.Count > 1)
            {
                validationResult.IsSilent = false;
            }

            return Task.FromResult(validationResult);
        }
    }
}
