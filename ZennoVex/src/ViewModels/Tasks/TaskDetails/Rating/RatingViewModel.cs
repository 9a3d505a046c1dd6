/*
 * Edits the numeric rating of one quality-rating requirement. Initialize copies the requirement's
 * current rating into RatingValue, and the view binds to that property. Save sends the value to
 * the requirement service, then closes the screen and returns the new rating. Initialize must run
 * before Save, because Save reads the stored navigation data.
 */
using System.Threading.Tasks;
using ZennoVex.Helpers;
using ZennoVex.Resources;
using ZennoVex.Services.App.Services.Tasks.Requirements;
using ZennoVex.ViewModels.BaseViewModels;
using Splat;
using ToastNotifier = ZennoVex.Providers.ToastNotifier;

namespace ZennoVex.ViewModels.Tasks.TaskDetails.Rating
{
    public class RatingViewModel : BaseViewModel
    {
        /// <summary>
        /// Resolved from the Splat locator on every access, not cached.
        /// </summary>
        private IRequirementService RequirementService => Locator.Current.GetService<IRequirementService>();

        private int _ratingValue;

        private RatingNavigationData _navigationData;

        public int RatingValue
        {
            get => _ratingValue;
            set
            {
                _ratingValue = value;
                OnPropertyChanged(nameof(RatingValue));
            }
        }
        
        public override bool AllowOfflineExecution { get; set; } = true;

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);
            _navigationData = navigationData as RatingNavigationData;
            // Missing navigation data leaves the rating at 0.
            RatingValue = _navigationData?.RequirementVm.Rating ?? 0;
        }
        
        public override async Task Save()
        {
            var requirement = await RequirementService.UpdateRating(_navigationData.RequirementVm.Id, RatingValue);
            // A null result keeps the screen open and shows no toast.
            if (requirement != null)
            {
                await NavigationService.CloseAsync(this, true, RatingValue);
                AppStrings.Successful.ToToast(Providers.ToastNotifier.ToastType.Success);
            }
        }
    }
}
