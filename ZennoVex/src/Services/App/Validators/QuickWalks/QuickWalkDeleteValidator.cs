/*
 * Validates quick walk deletion with no checks: both states are ignored, and an empty
 * ValidationResult is returned as a completed task, so every deletion passes.
 */
using System.Threading.Tasks;
using Splat;
using ZennoVex.Services.App.Models.QuickWalks;
using ZennoVex.Services.App.Services.QuickWalks;

namespace ZennoVex.Services.App.Validators.QuickWalks {
    public class QuickWalkDeleteValidator : IValidator<QuickWalk, QuickWalkDeleteErrors>
    {
        private IQuickWalkService QuickWalkService => Locator.Current.GetService<IQuickWalkService>();
        
        public Task<ValidationResult<QuickWalkDeleteErrors>> Validate(QuickWalk oldState, QuickWalk newState)
        {
            return Task.FromResult(new ValidationResult<QuickWalkDeleteErrors>());
        }
    }
}
