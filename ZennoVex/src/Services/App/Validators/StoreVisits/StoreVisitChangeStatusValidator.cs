/*
 * Checks whether a store visit may change status. A visit that is found but cannot be edited by
 * the current user gives NoPermissions. Moving to Completed or InProgress when the old status
 * already equals it gives an error with IsSilent set.
 */
using System.Threading.Tasks;
using Splat;
using ZennoVex.Services.App.Extensions;
using ZennoVex.Services.App.Models.StoreVisits;
using ZennoVex.Services.App.Services.StoreVisits;

namespace ZennoVex.Services.App.Validators.StoreVisits
{
    public class StoreVisitChangeStatusValidator : IValidator<BaseStoreVisit, StoreVisitChangeStatusErrors>
    {
        private IStoreVisitService StoreVisitService => Locator.Current.GetService<IStoreVisitService>();

        public async Task<ValidationResult<StoreVisitChangeStatusErrors>> Validate(BaseStoreVisit oldState, BaseStoreVisit newState)
        {
            var validationResult = new ValidationResult<StoreVisitChangeStatusErrors>();

            var storeVisit = await StoreVisitService.Get(oldState.Id);
            // A visit that cannot be found adds no error here.
            if (storeVisit != null && !storeVisit.CanBeEditedByCurrentUser())
            {
                validationResult.ValidationErrors.Add(StoreVisitChangeStatusErrors.NoPermissions);
            }

            switch (newState.Status)
            {
                case StoreVisitStatus.Completed:
                    if (oldState.Status == StoreVisitStatus.Completed)
                    {
                        validationResult.ValidationErrors.Add(StoreVisitChangeStatusErrors.StoreVisitAlreadyCompleted);
                        validationResult.IsSilent = true;
                    }

                    break;
                case StoreVisitStatus.InProgress:
                    if (oldState.Status == StoreVisitStatus.InProgress)
                    {
                        validationResult.ValidationErrors.Add(StoreVisitChangeStatusErrors.StoreVisitAlreadyReopened);
                        validationResult.IsSilent = true;
                    }

                    break;
            }

            // Silence holds only for a lone error. For example, NoPermissions plus
            // StoreVisitAlreadyCompleted gives two errors, and IsSilent is cleared.
            if (validationResult.ValidationErrors.Count > 1)
            {
                validationResult.IsSilent = false;
            }

            return validationResult;
        }
    }
}
