/*
 * Validates an action on a use-by product by reloading its inspection and the product itself from
 * services resolved through Splat's Locator. If either is gone the result carries a silent
 * EntityNotAvailable error. It also marks the result silent when the new last action is neither
 * the old primary action nor one of its secondary actions.
 */
using System.Threading.Tasks;
using Splat;
using ZennoVex.Services.App.Models.UseBy;
using ZennoVex.Services.App.Services.UseBy;

namespace ZennoVex.Services.App.Validators.UseBy
{
    public class ProductActionValidator : IValidator<Product, ProductActionErrors>
    {
        private IInspectionService InspectionService
        {
            get
            {
                return Locator.Current.GetService<IInspectionService>();
            }
        }

        private IProductService ProductService
        {
            get
            {
                return Locator.Current.GetService<IProductService>();
            }
        }

        public async Task<ValidationResult<ProductActionErrors>> Validate(Product oldState,
            Product newState)
        {
            var validationResult = new ValidationResult<ProductActionErrors>();
            var inspection = await InspectionService.Get(oldState.InspectionId);
            var product = await ProductService.Get(oldState.Id);

            if (inspection == null || product == null)
            {
                validationResult.ValidationErrors.Add(ProductActionErrors.EntityNotAvailable);
                validationResult.IsSilent = true;
            }

            // No error is added here, so IsValid is unchanged by this check.
            if (!oldState.SecondaryActions.Contains(newState.LastAction) && oldState.PrimaryAction != newState.LastAction)
            {
                validationResult.IsSilent = true;
            }

            return validationResult;
        }
    }
}
