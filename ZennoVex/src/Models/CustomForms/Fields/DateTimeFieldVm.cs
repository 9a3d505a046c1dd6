/*
 * Date field that keeps its answer as text in Value and exposes it as a nullable DateTime. The
 * getter reads Value with the user profile's date format first and falls back to current-culture
 * parsing; the setter writes the current culture's default format. OpenDateSelectorCommand opens a
 * date popup seeded with the current date or now, and the popup's close callback writes the chosen
 * date back through DateTimeValue. Rule checks compare calendar dates against expected values in
 * yyyy-MM-dd form, and the Contains operators behave the same as Match.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using ZennoVex.Helpers;
using ZennoVex.Resources;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.Services.Navigation;
using ZennoVex.ViewModels.Popups.DateSelector;
using Splat;

namespace ZennoVex.Models.CustomForms.Fields
{
    public class DateTimeFieldVm : BaseFieldVm
    {
        private IUserProfileService UserProfileService => Splat.Locator.Current.GetService<IUserProfileService>();

        public ICommand OpenDateSelectorCommand => new LockedCommand(OpenDatePopupAsync);

        private async Task OpenDatePopupAsync()
        {
            // A MinDate of DateTime.MinValue puts no lower limit on the date the user can pick.
            var popup = await Splat.Locator.Current.GetService<INavigationService>().OpenModalAsync<DateSelectorViewModel>(
                null,
                vm =>
                {
                    vm.BarTitle = AppStrings.SelectDateForForm;
                    vm.SelectDateButtonTitle = AppStrings.SelectDate;
                    vm.MinDate = DateTime.MinValue;
                    vm.ForceAvailiblePrevMonth = true;
                },
                null);
            popup.InitSelectedDate(DateTimeValue ?? DateTime.Now);
            popup.OnCloseCallback = CloseCallbackParam;
        }

        /// <summary>
        /// Only a DateTime result updates the field; any other parameter is ignored.
        /// </summary>
        private void CloseCallbackParam(object param)
        {
            if (param is DateTime)
            {
                DateTimeValue = Convert.ToDateTime(param);
            }
        }

        public DateTime? DateTimeValue
        {
            get
            {
                // The user profile's date format with invariant culture is tried first, then current
                // culture parsing.
                if (DateTime.TryParseExact(Value, UserProfileService.Profile.DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out var resultDate))
                {
                    return resultDate;
                }

                if (DateTime.TryParse(Value, out resultDate))
                {
                    return resultDate;
                }

                // Text that neither format can read, including an empty Value, gives null.
                return null;
            }

            set
            {
                // This check runs against the value held before the assignment; the Value setter
                // below checks again when the text actually changes.
                CheckForSubmission();

                // Assigning null leaves Value as it is and only raises the property change.
                if (value.HasValue)
                {
                    // Written with the current culture's default format, which the current-culture
                    // TryParse in the getter reads back.
                    Value = value.ToString();
                }

                OnPropertyChanged(nameof(DateTimeValue));
            }
        }

        /// <summary>
        /// Also shown on a disabled field when a value exists.
        /// </summary>
        public virtual string Help => IsEnabled || !string.IsNullOrEmpty(Value) ? AppStrings.TapHereToEnterDate : AppStrings.NoAnswer;

        protected override bool IsRuleMatch(string expectedFieldValue)
        {
            if (string.IsNullOrEmpty(expectedFieldValue))
            {
                return false;
            }

            // ParseExact throws FormatException when the expected text is not exactly yyyy-MM-dd.
            // A missing DateTimeValue becomes DateTime.MinValue, so it matches only the date
            // 0001-01-01.
            var expectedDate = DateTime.ParseExact(expectedFieldValue, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            return DateTimeValue.GetValueOrDefault().Date == expectedDate.Date;
        }

        protected override bool IsRuleNotMatch(string expectedFieldValue)
        {
            // An empty expected value returns false here too, unlike the base class, which treats
            // missing values as not matching.
            if (string.IsNullOrEmpty(expectedFieldValue))
            {
                return false;
            }

            var expectedDate = DateTime.ParseExact(expectedFieldValue, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            return DateTimeValue.GetValueOrDefault().Date != expectedDate.Date;
        }

        protected override bool IsRuleContains(string expectedFieldValue)
        {
            return IsRuleMatch(expectedFieldValue);
        }

        protected override bool IsRuleNotContains(string expectedFieldValue)
        {
            return IsRuleNotMatch(expectedFieldValue);
        }
    }
}
