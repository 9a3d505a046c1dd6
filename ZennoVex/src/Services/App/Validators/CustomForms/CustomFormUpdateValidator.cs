/*
 * Checks whether a custom form may be updated by looking up the store visit that has the form's Id
 * and testing the current user's rights. The checks are independent, so one result can carry both
 * a store visit error and the missing conductor permission error.
 */
using System.Threading.Tasks;
using Splat;
using ZennoVex.Services.App.Extensions;
using ZennoVex.Services.App.Models.CustomForms;
using ZennoVex.Services.App.Services.StoreVisits;
using ZennoVex.Services.Utilities.Permissions;

namespace ZennoVex.Services.App.Validators.CustomForms
{
    public class CustomFormUpdateValidator : IValidator<CustomForm, CustomFromUpdateErrors>
    {
        private IStoreVisitService StoreVisitService => Locator.Current.GetService<IStoreVisitService>();
        
        private IPermissionService PermissionService => Locator.Current.GetService<IPermissionService>();
        
        public async Task<ValidationResult<CustomFromUpdateErrors>> Validate(CustomForm oldState, CustomForm newState)
        {
            var validationResult = new ValidationResult<CustomFromUpdateErrors>();

            // A null new state passes a null Id to the lookup.
            var storeVisit = await StoreVisitService.Get(newState?.Id);
            if (storeVisit == null)
            {
                validationResult.ValidationErrors.Add(CustomFromUpdateErrors.StoreVisitNotAvailable);
            }
            else if (!storeVisit.CanBeEditedByCurrentUser())
            {
                // Edit rights are only checked when the store visit was found.
                validationResult.ValidationErrors.Add(CustomFromUpdateErrors.NotConductorForStoreVisit);
            }

            if (!PermissionService.HasConductorPermissionsOfStoreVisits())
            {
                validationResult.ValidationErrors.Add(CustomFromUpdateErrors.NoConudctorPermissions);
            }

            return validationResult;
        }
    }
}
