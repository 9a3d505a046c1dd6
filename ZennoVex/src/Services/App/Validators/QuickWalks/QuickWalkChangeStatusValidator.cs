/*
 * Decides whether a quick walk may move to a new status. Missing states stop validation at once
 * with UnexpectedError. Otherwise, a walk absent from the quick walk service adds
 * QuickWalkNotAvailable, and the status rules still run. The status rules mark their errors with
 * IsSilent.
 */
using System.Linq;
using System.Threading.Tasks;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Services.App.Models.QuickWalks;
using ZennoVex.Services.App.Services.QuickWalks;
using ZennoVex.Services.App.Strategies;
using static ZennoVex.Services.App.Models.DeferredActions.DeferredActionType;

namespace ZennoVex.Services.App.Validators.QuickWalks
{
    /// <summary>
    /// Declares a relation to QuickWalkCreation deferred actions, matched through
    /// EntityToActionMatcher of QuickWalk.
    /// </summary>
    [RelatesOn(QuickWalkCreation, typeof(EntityToActionMatcher<QuickWalk>))]
    public class QuickWalkChangeStatusValidator : IValidator<QuickWalk, QuickWalkChangeStatusErrors>
    {
        private IQuickWalkService QuickWalkService => Locator.Current.GetService<IQuickWalkService>();
        
        public async Task<ValidationResult<QuickWalkChangeStatusErrors>> Validate(QuickWalk oldState, QuickWalk newState)
        {
            var validationResult = new ValidationResult<QuickWalkChangeStatusErrors>();

            if (newState == null || oldState == null)
            {
                validationResult.ValidationErrors.Add(QuickWalkChangeStatusErrors.UnexpectedError);
                return validationResult;
            }
            
            if (await QuickWalkService.Get(newState.Id) == null)
            {
                validationResult.ValidationErrors.Add(QuickWalkChangeStatusErrors.QuickWalkNotAvailable);
            }
            
            switch (newState.Status)
            {
                case QuickWalkStatus.Submitted:
                    if (oldState.Status == QuickWalkStatus.Submitted)
                    {
                        validationResult.ValidationErrors.Add(QuickWalkChangeStatusErrors.QuickWalkAlreadySubmitted);
                        validationResult.IsSilent = true;
                    }
                    else if ((newState.QuickTasks?.Count ?? 0) <= 0)
                    {
                        validationResult.ValidationErrors.Add(QuickWalkChangeStatusErrors.QuickWalkNoTasks);
                        validationResult.IsSilent = true;
                    }
                    else
                    {
                        // One overdue task is enough: the first one found adds a single error and
                        // the loop stops.
                        foreach (var task in newState.QuickTasks)
                        {
                            // A task with no due date gives null, which is not equal to true, so
                            // it never counts as overdue.
                            if (task.DueDate?.IsDayPassed() == true)
                            {
                                validationResult.ValidationErrors.Add(QuickWalkChangeStatusErrors.QuickWalkPastDueDates);
                                validationResult.IsSilent = true;
                                break;
                            }
                        }
                    }
                    break;
                // Closing fails only when the walk is already closed. Any other target status adds
                // no status errors.
                case QuickWalkStatus.Closed:
                    if (oldState.Status == QuickWalkStatus.Closed)
                    {
                        validationResult.ValidationErrors.Add(QuickWalkChangeStatusErrors.QuickWalkAlreadyClosed);
                        validationResult.IsSilent = true;
                    }
                    break;
            }

            return validationResult;
        }
    }
}
