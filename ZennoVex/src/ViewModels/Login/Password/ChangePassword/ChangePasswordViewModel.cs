/*
 * Drives the change-password form, where the user enters the current password when required, a new
 * password and its confirmation. Saving checks these in a fixed order before asking
 * UserProfileService to store the new password. The organization profile supplies both the
 * optional rules text shown to the user and the regular expression the new password must match. On
 * success either a caller-supplied close action runs or the page closes itself. Leaving with a new
 * password typed but not saved asks the user to confirm.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Providers;
using ZennoVex.Resources;
using ZennoVex.Services.Utilities.Error;
using ZennoVex.ViewModels.BaseViewModels;
using Acr.UserDialogs;
using Splat;
using ToastNotifier = ZennoVex.Providers.ToastNotifier;

namespace ZennoVex.ViewModels.Login.Password.ChangePassword
{
    public class ChangePasswordViewModel : BaseViewModel
    {
        #region Attributes

        /// <summary>
        /// True only when the organization requires validation and has a non-blank help text; the
        /// constructor sets it.
        /// </summary>
        private bool _needToShowAlertWithRules = false;
        protected string _currentPasswordValue = string.Empty;
        /// <summary>
        /// When false, the three current-password checks in SaveNewPassword are skipped and only
        /// the new and confirmation fields matter.
        /// </summary>
        private bool _isCurrentPasswordRequired = true;
        protected string _newPasswordValue = string.Empty;
        protected string _confirmPasswordValue = string.Empty;
        private string _ruleForValidation = string.Empty;

        /// <summary>
        /// Optional. When set, it runs after a successful change in place of the default close of
        /// this page.
        /// </summary>
        public Func<Task> SuccessChangePasswordCloseAction;

        #endregion

        #region Public properties

        public string CurrentPasswordValue
        {
            get => _currentPasswordValue;
            set
            {
                _currentPasswordValue = value;
                OnPropertyChanged(nameof(CurrentPasswordValue));
            }
        }

        public bool IsCurrentPasswordRequired
        {
            get => _isCurrentPasswordRequired;
            set
            {
                _isCurrentPasswordRequired = value;
                OnPropertyChanged(nameof(IsCurrentPasswordRequired));
            }
        }

        public string NewPasswordValue
        {
            get => _newPasswordValue;
            set
            {
                _newPasswordValue = value;
                OnPropertyChanged(nameof(NewPasswordValue));
            }
        }

        public string ConfirmPasswordValue
        {
            get => _confirmPasswordValue;
            set
            {
                _confirmPasswordValue = value;
                OnPropertyChanged(nameof(ConfirmPasswordValue));
            }
        }

        public bool NeedToShowAlertWithRules
        {
            get => _needToShowAlertWithRules;
            set
            {
                _needToShowAlertWithRules = value;
                OnPropertyChanged(nameof(NeedToShowAlertWithRules));
            }
        }

        public string RuleForValidation
        {
            get => _ruleForValidation;
            set
            {
                _ruleForValidation = value;
                OnPropertyChanged(nameof(RuleForValidation));
            }
        }

        #endregion

        #region Commands

        public ICommand SaveNewPasswordCommand => new LockedCommand(SaveNewPassword);

        #endregion

        #region Constructors

        public ChangePasswordViewModel()
        {
            // The profile is read once here, so the help text stays fixed. IsPasswordValidated
            // re-reads the profile on every check.
            var organizationProfile = UserProfileService.Profile.Organization;
            var requirePasswordValidation = organizationProfile.RequirePasswordValidation;
            RuleForValidation = organizationProfile.PasswordValidationHelp;
            NeedToShowAlertWithRules = requirePasswordValidation && !string.IsNullOrWhiteSpace(RuleForValidation);
        }

        #endregion

        #region Commands cases

        /// <summary>
        /// Returns false when the new password field is blank. Otherwise it asks the user and
        /// returns true when they pick Cancel, or false when they confirm with Yes.
        /// </summary>
        public override async Task<bool> HandleClose()
        {
            if (!string.IsNullOrWhiteSpace(NewPasswordValue))
            {
                var result = await UserDialogs.Instance.ConfirmAsync(AppStrings.YourPasswordHasNotBeenChanged, 
                    AppStrings.AreYouSure, AppStrings.Yes, AppStrings.Cancel);
                return !result;
            }
            return false;
        }
        
        async Task SaveNewPassword()
        {
            // Offline saves stop here with the shared alert, before any field is checked.
            if(Xamarin.Essentials.Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.Internet)
            {
                var errorService = Locator.Current.GetService<IErrorService>();
                errorService.BadConnectionErrorAlert();
                return;
            }
            // Checks run in this order and stop at the first failure: current empty, current
            // wrong, new equal to current, new empty, confirmation mismatch, rule mismatch. For
            // example, current "abc" with new "abc" fails at the third check even though the
            // server accepted "abc".
            if (_isCurrentPasswordRequired && string.IsNullOrEmpty(_currentPasswordValue))
            {
                await UserDialogs.Instance.AlertAsync(AppStrings.CurrentPasswordIsEmpty, AppStrings.Error, AppStrings.OK);
                return;
            }
            // Runs only after the empty check above, so the service is never asked about an empty
            // current password.
            if (_isCurrentPasswordRequired && !await UserProfileService.CheckCurrentPassword(_currentPasswordValue))
            {
                await UserDialogs.Instance.AlertAsync(AppStrings.CurrentPasswordNotCorrect, AppStrings.Error, AppStrings.OK);
                return;
            }
            // Ordinal, case-sensitive comparison, so "Abc" and "abc" count as different passwords.
            if (_isCurrentPasswordRequired && _currentPasswordValue.Equals(_newPasswordValue))
            {
                await UserDialogs.Instance.AlertAsync(AppStrings.NewPasswordShouldNotMatch, AppStrings.Error, AppStrings.OK);
                return;
            }
            if (string.IsNullOrEmpty(_newPasswordValue))
            {
                await UserDialogs.Instance.AlertAsync(AppStrings.NewPasswordIsEmpty, AppStrings.Error, AppStrings.OK);
                return;
            }
            // Exact, case-sensitive match of the new password and its confirmation.
            if (NewPasswordValue.Equals(ConfirmPasswordValue))
            {
                if (!IsPasswordValidated(NewPasswordValue))
                {
                    await UserDialogs.Instance.AlertAsync(AppStrings.YourPasswordDoesNotMeet, AppStrings.Error, AppStrings.OK);
                    return;
                }

                // The rules check above has already passed before this call asks the service to
                // store the password.
                var resetPasswordResult = await UserProfileService.SetupNewPassword(NewPasswordValue);
                if (resetPasswordResult)
                {
                    StringHelper.ToToast(AppStrings.Successful, ToastNotifier.ToastType.Info);
                    if (SuccessChangePasswordCloseAction != null)
                    {
                        await SuccessChangePasswordCloseAction?.Invoke();
                    }
                    else
                    {
                        await NavigationService.CloseAsync(this, true);
                    }
                }
                else
                {
                    StringHelper.ToToast(AppStrings.Error, ToastNotifier.ToastType.Error);
                }
            }
            else
            {
                // Only the confirmation is cleared; the new password stays, so HandleClose will
                // still prompt if the user leaves.
                await UserDialogs.Instance.AlertAsync(AppStrings.ThePasswordDoesntMatchPleaseTryAgain, AppStrings.Error, AppStrings.OK);
                ConfirmPasswordValue = string.Empty;
            }
        }
        /// <summary>
        /// Returns true without checking when the organization does not require validation or has
        /// no pattern. Otherwise Regex.IsMatch needs only a match somewhere in the password, unless
        /// the pattern itself is anchored.
        /// </summary>
        private bool IsPasswordValidated(string passwordForValidation)
        {
            var organizationProfile = UserProfileService.Profile.Organization;
            if (!organizationProfile.RequirePasswordValidation || 
                string.IsNullOrWhiteSpace(organizationProfile.PasswordValidationRegex))
            {
                return true;
            }

            try
            {
                // Turns each backslash-underscore pair into a plain underscore before matching, so
                // the pattern a\_b becomes a_b.
                var regex = organizationProfile.PasswordValidationRegex.Replace("\\_", "_");
                return Regex.IsMatch(passwordForValidation, regex);
            }
            catch (Exception ex)
            {
                // An invalid pattern makes Regex.IsMatch throw. The error is tracked and the
                // password is then treated as failing the rules.
                ex.TrackError();
            }

            return false;
        }
        #endregion
    }
}
