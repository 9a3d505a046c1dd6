/*
 * Checks whether a quick walk creation may go ahead. Null states give UnexpectedError at once. If
 * ToNullableLong yields a value for the old state's Id, the walk is looked up and must still
 * exist. A closed or submitted walk then gets an error with IsSilent set.
 */
using System.Threading.Tasks;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Services.App.Models.QuickWalks;
using ZennoVex.Services.App.Services.QuickWalks;

namespace ZennoVex.Services.App.Validators.QuickWalks
{
    public class QuickWalkCreationValidator : IValidator<QuickWalk, QuickWalkCreationErrors>
    {
        private IQuickWalkService QuickWalkService => Locator.Current.GetService<IQuickWalkService>();
        
        public async Task<ValidationResult<QuickWalkCreationErrors>> Validate(QuickWalk oldState, QuickWalk newState)
        {
            var validationResult = new ValidationResult<QuickWalkCreationErrors>();

            if (newState == null || oldState == null)
            {
                validationResult.ValidationErrors.Add(QuickWalkCreationErrors.UnexpectedError);
                return validationResult;
            }
            
            // Without a long value from the old Id, no checks run and the result is empty.
            if (oldState.Id.ToNullableLong().HasValue)
            {
                var quickWalkExists = await QuickWalkService.Get(oldState.Id) != null;
        
                if (!quickWalkExists)
                {
                    validationResult.ValidationErrors.Add(QuickWalkCreationErrors.QuickWalkNotAvailable);
                }

                // Status errors are added even when the walk was not found, so both kinds of error
                // can appear together.
                switch (oldState.Status)
                {
                    case QuickWalkStatus.Closed:
                        validationResult.ValidationErrors.Add(QuickWalkCreationErrors.QuickWalkAlreadyClosed);
                        validationResult.IsSilent = true;
                        break;
                    case QuickWalkStatus.Submitted:
                        validationResult.ValidationErrors.Add(QuickWalkCreationErrors.QuickWalkAlreadySubmitted);
                        validationResult.IsSilent = true;
                        break;
                }
            }
            
            return validationResult;
        }
    }
}
