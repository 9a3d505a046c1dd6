/*
 * Validates an action on an inspected category by reloading its inspection and confirming the
 * category is still in it, then requiring the status to change. Both failures mark the result
 * silent, and nothing here resets IsSilent when both occur.
 */
using System.Linq;
using System.Threading.Tasks;
using Splat;
using ZennoVex.Services.App.Models.UseBy;
using ZennoVex.Services.App.Services.UseBy;

namespace ZennoVex.Services.App.Validators.UseBy
{
    public class InspectedCategoryActionValidator : IValidator<InspectedCategory, InspectedCategoryActionErrors>
    {
        private IInspectionService InspectionService
        {
            get
            {
                return Locator.Current.GetService<IInspectionService>();
            }
        }

        public async Task<ValidationResult<InspectedCategoryActionErrors>> Validate(InspectedCategory oldState, InspectedCategory newState)
        {
            var validationResult = new ValidationResult<InspectedCategoryActionErrors>();
            var inspection = await InspectionService.Get(oldState.InspectionId);
            // A missing inspection and a category absent from it both give null here and the same
            // EntityNotAvailable error.
            var inspectedCategory = inspection?.InspectedCategories.FirstOrDefault(x => x.Id == oldState.Id);

            if (inspectedCategory == null)
            {
                validationResult.ValidationErrors.Add(InspectedCategoryActionErrors.EntityNotAvailable);
                validationResult.IsSilent = true;
            }

            if (oldState.Status == newState.Status)
            {
                validationResult.ValidationErrors.Add(InspectedCategoryActionErrors.UnexpectedError);
                validationResult.IsSilent = true;
            }

            return validationResult;
        }
    }
}
