/*
 * Checks whether a store visit may be deleted: a visit found by the old state's Id that the
 * current user cannot edit yields NoPermissions.
 */
using System.Threading.Tasks;
using Splat;
using ZennoVex.Services.App.Extensions;
using ZennoVex.Services.App.Models.StoreVisits;
using ZennoVex.Services.App.Services.StoreVisits;
using ZennoVex.Services.App.Services.UserProfiles;

namespace ZennoVex.Services.App.Validators.StoreVisits
{
    public class StoreVisitDeletingValidator : IValidator<BaseStoreVisit, DeleteStoreVisitErrors>
    {
        private IStoreVisitService StoreVisitService => Locator.Current.GetService<IStoreVisitService>();

        private IUserProfileService UserProfileService => Locator.Current.GetService<IUserProfileService>();

        public async Task<ValidationResult<DeleteStoreVisitErrors>> Validate(BaseStoreVisit oldState, BaseStoreVisit newState)
        {
            var validationResult = new ValidationResult<DeleteStoreVisitErrors>();
            
            // A visit missing from the store visit service adds no error, so the deletion passes.
            var storeVisit = await StoreVisitService.Get(oldState.Id);
            if (storeVisit != null && !storeVisit.CanBeEditedByCurrentUser())
            {
                validationResult.ValidationErrors.Add(DeleteStoreVisitErrors.NoPermissions);
            }
            
            // Uses the same rule as status changes: IsSilent is cleared once more than one error
            // is collected.
            if (validationResult.ValidationErrors.Count > 1)
            {
                validationResult.IsSilent = false;
            }
            
            return validationResult;
        }
    }
}
