/*
 * The main login screen's view model. LoadData decides whether preferences are offered from an MDM
 * setting, then refreshes the SAML-button and forgot-password flags when the domain is supported.
 * Login checks connectivity and input, resolves the user's auth provider through
 * AccountService.GetAuthParam, and dispatches on it. A Local provider goes to password
 * authentication; SAML goes to LogInViaSAML only if auto redirect is enabled. IsLoading is shared
 * by LoadData and Login and makes Login refuse to start while either is running. Subclasses may
 * override CanGoToAutoredirectScreen and can read the protected fields directly.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.UserProfile;
using ZennoVex.Providers;
using ZennoVex.Providers.Config;
using ZennoVex.Resources;
using ZennoVex.Services.Api.Models.App;
using ZennoVex.Services.App.Models.App;
using ZennoVex.Services.App.Services.App;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Login.LoginPreferences;
using ZennoVex.ViewModels.Login.OrganizationLogin;
using ZennoVex.ViewModels.Login.UserSelector;
using Xamarin.Forms;
using ToastNotifier = ZennoVex.Providers.ToastNotifier;

namespace ZennoVex.ViewModels.Login.SimpleAuth
{
    public class SimpleAuthViewModel : BaseViewModel
    {
        /// <summary>
        /// Login and LocalLogin read these fields directly rather than through the properties, so a
        /// subclass writing the field skips the change notification.
        /// </summary>
        protected string _userNameValue = string.Empty;
        protected string _passwordValue = string.Empty;
        protected ObservableCollection<UserProfileVm> _usersList = new ObservableCollection<UserProfileVm>();
        /// <summary>
        /// This stays true until LoadData sees a supported domain and copies ResetPasswordEnabled.
        /// </summary>
        private bool _isForgotPasswordVisible = true;
        private bool _isNeedToShowSamlLoginButton;
        private int _suggestionViewHeight;
        private bool _isPreferencesAvailable;
        private bool _isAuthenticationSuccess;
        private ICommand _loginCommand, _openPreferencesCommand, _forgotPasswordCommand, _logInViaSamlCommand;

        public string UserNameValue
        {
            get => _userNameValue;
            set
            {
                _userNameValue = value;
                OnPropertyChanged(nameof(UserNameValue));
            }
        }

        public string PasswordValue
        {
            get => _passwordValue;
            set
            {
                _passwordValue = value;
                OnPropertyChanged(nameof(PasswordValue));
            }
        }

        public ObservableCollection<UserProfileVm> UsersList
        {
            get => _usersList;
            set
            {
                _usersList = value;
                OnPropertyChanged(nameof(UsersList));
            }
        }

        public bool IsNeedToShowSamlLoginButton
        {
            get => _isNeedToShowSamlLoginButton;
            set
            {
                _isNeedToShowSamlLoginButton = value;
                OnPropertyChanged(nameof(IsNeedToShowSamlLoginButton));
            }
        }

        public int SuggestionViewHeight
        {
            get => _suggestionViewHeight;
            set
            {
                _suggestionViewHeight = value;
                OnPropertyChanged(nameof(SuggestionViewHeight));
            }
        }

        public bool IsForgotPasswordVisible
        {
            get => _isForgotPasswordVisible;
            set
            {
                _isForgotPasswordVisible = value;
                OnPropertyChanged(nameof(IsForgotPasswordVisible));
            }
        }

        /// <summary>
        /// The service is looked up in the Splat locator on every read, not stored.
        /// </summary>
        private IAppService AppService => Locator.Current.GetService<IAppService>();

        public override bool AllowOfflineExecution => true;

        public bool IsPreferencesAvailable
        {
            get => _isPreferencesAvailable;
            set
            {
                _isPreferencesAvailable = value;
                OnPropertyChanged(nameof(IsPreferencesAvailable));
            }
        }

        public bool IsAuthenticationSuccess
        {
            get => _isAuthenticationSuccess;
            set
            {
                _isAuthenticationSuccess = value;
                OnPropertyChanged(nameof(IsAuthenticationSuccess));
            }
        }

        /// <summary>
        /// Each command is built once: the bindings read them again when OnViewInitialized re-raises
        /// every property, and a new instance read while the command runs would stay disabled. The
        /// IsLoading check in Login still turns away a second tap while a login is running.
        /// </summary>
        public ICommand LoginCommand => _loginCommand ??= new LockedCommand(Login);
        public ICommand OpenPreferencesCommand => _openPreferencesCommand ??= new LockedCommand(OpenPreferences);
        public ICommand ForgotPasswordCommand => _forgotPasswordCommand ??= new LockedCommand(ForgotPassword);
        public ICommand LogInViaSAMLCommand => _logInViaSamlCommand ??= new LockedCommand(LogInViaSAML);

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);
            
            // This gives an early value from the current app state. LoadData may overwrite it once
            // the domain info has been fetched.
            IsNeedToShowSamlLoginButton = AppService.HasActiveSSOProvider;
        }

        public override async Task LoadData()
        {
            try
            {
                // While loading, Login's IsLoading guard rejects taps.
                IsLoading = true;
                // A failure reading MDM settings is tracked and swallowed, so the domain check
                // below still runs. In that case IsPreferencesAvailable keeps its previous value,
                // which is false on a first load.
                try
                {
                    // When no "ChangeDomain" MDM parameter exists, preferences are allowed. When
                    // it exists, its boolean value decides.
                    if (Locator.Current.GetService<IConfigProvider>().IsMdmParamExist("ChangeDomain"))
                    {
                        IsPreferencesAvailable = Locator.Current.GetService<IConfigProvider>().GetMdmParam<bool>("ChangeDomain");
                    }
                    else
                    {
                        IsPreferencesAvailable = true;
                    }
                }
                catch (System.Exception e)
                {
                    e.TrackError();
                }

                // On any other support level neither flag is refreshed, and no auto-redirect check
                // is made.
                if (await AccountService.GetDomainInfo() == Services.App.Services.Account.AppSupportLevel.SUPPORTED)
                {
                    IsNeedToShowSamlLoginButton = AppService.HasActiveSSOProvider;
                    IsForgotPasswordVisible = AppService.ResetPasswordEnabled;

                    // The base CanGoToAutoredirectScreen does nothing, so this only has an effect
                    // in overriding subclasses.
                    if (!AppService.IsBypassAutoRedirect)
                    {
                        await CanGoToAutoredirectScreen();
                    }
                }
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Because this is async void, the caller resumes before the profiles are loaded. callBack
        /// runs later, and only when at least one profile exists. Its returned Task is not awaited.
        /// </summary>
        public async void PrepareLoginScreenForLastLoggedUser(Func<Task> callBack)
        {
            // A null result from GetAll is treated as an empty list, so mapping never receives
            // null.
            var users = await UserProfileService.GetAll() ?? new List<Services.App.Models.UserProfile.UserProfile>();
            IList<UserProfileVm> userProfileList = Mapper.Map<IList<Services.App.Models.UserProfile.UserProfile>, IList<UserProfileVm>>(users);

            // The collection swap and the user name assignment are marshalled onto the main
            // thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                UsersList = new ObservableCollection<UserProfileVm>(userProfileList);

                if (UsersList.Count > 0)
                {
                    // Only the user name of the first profile is filled in; the password is left
                    // as it was.
                    UserProfileVm user = UsersList.First();

                    UserNameValue = user.UserName;

                    callBack?.Invoke();
                }
            });
        }

        protected async Task Login()
        {
            if (IsLoading)
            {
                return;
            }

            // Connectivity is checked before IsLoading is set, so an offline attempt shows the
            // connection alert without toggling the loading state.
            if (Xamarin.Essentials.Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.Internet)
            {
                ErrorService.BadConnectionErrorAlert();
                return;
            }

            try
            {
                IsLoading = true;

                // Both fields must contain non-whitespace text. Returning here still runs the
                // finally block, which resets IsLoading.
                if (string.IsNullOrWhiteSpace(_passwordValue) || string.IsNullOrWhiteSpace(_userNameValue))
                {
                    AppStrings.PleaseEnterUsernameAndPassword.ToToast(ToastNotifier.ToastType.Info);
                    return;
                }

                // When the user cannot be resolved, this method returns without a message of its
                // own.
                if (!await AccountService.GetAuthParam(_userNameValue))
                {
                    return;
                }

                // The choice is made on the AuthProvider that AccountService exposes after
                // GetAuthParam has run for this user name.
                switch (AccountService.AuthProvider)
                {
                    case AuthTypes.Local:
                        await LocalLogin();
                        break;
                    case AuthTypes.SAML:
                        // A SAML user is redirected only when auto redirect is on; otherwise they
                        // get the same invalid-type toast as unknown providers.
                        if (AppService.IsAutoRedirectEnabled)
                        {
                            await LogInViaSAML();
                        }
                        else
                        {
                            AppStrings.InvalidLoginType.ToToast(ToastNotifier.ToastType.Info);
                        }
                        break;
                    default:
                        AppStrings.InvalidLoginType.ToToast(ToastNotifier.ToastType.Info);
                        break;
                }
            }
            finally
            {
                IsLoading = false;
            }
        }

        protected async Task LocalLogin()
        {
            // The outcome is only recorded in this bound flag; no navigation happens here.
            IsAuthenticationSuccess = await AccountService.Authentication(_userNameValue, _passwordValue);
        }

        protected async Task OpenPreferences()
        {
            await NavigationService.OpenModalAsync<LoginPreferencesViewModel>();
        }

        protected async Task LogInViaSAML()
        {
            // When called from Login, IsAutoRedirectEnabled is already true, so SendUserNameToIdP
            // alone picks the screen. From the command, both flags must be true to reach
            // OrganizationLoginViewModel. Otherwise UserSelectorViewModel opens with the current
            // user name passed in through its init callback.
            if (AppService.IsAutoRedirectEnabled && AppService.SendUserNameToIdP)
            {
                await NavigationService.OpenAsync<OrganizationLoginViewModel>();
            }
            else
            {
                await NavigationService.OpenAsync<UserSelectorViewModel>(null, initVm =>
                {
                    initVm.UserNameValue = _userNameValue;
                });
            }
        }

        private async Task ForgotPassword()
        {
            var promptResult = await Acr.UserDialogs.UserDialogs.Instance.PromptAsync(AppStrings.EnterYourEmailAdressToRestorePassword, AppStrings.ForgotYourPassword,
                AppStrings.Ok, AppStrings.Cancel, AppStrings.Email, Acr.UserDialogs.InputType.Email);

            if (promptResult.Ok)
            {
                string input = promptResult.Value;

                // A blank email shows an alert and makes no service call.
                if (string.IsNullOrWhiteSpace(input))
                {
                    await Acr.UserDialogs.UserDialogs.Instance.AlertAsync(AppStrings.ResetPasswordAlert, AppStrings.Sorry,
                        AppStrings.OK);
                    return;
                }

                ForgotPasswordDto forgotPasswordDto = await UserProfileService.CheckForgotPasswordPossibility(input);
                // A null result shows no alert at all.
                if (forgotPasswordDto != null)
                {
                    IsBusy = false;
                    // On success only an alert is shown, and this screen stays open. On error the
                    // message carried by the result is displayed.
                    if (!forgotPasswordDto.Error)
                    {
                        await Acr.UserDialogs.UserDialogs.Instance.AlertAsync(AppStrings.ResetPasswordInstructionsSent,
                            AppStrings.ResetPassword, AppStrings.Ok);
                    }
                    else
                    {
                        await Acr.UserDialogs.UserDialogs.Instance.AlertAsync(forgotPasswordDto.Message,
                            AppStrings.Error, AppStrings.Ok);
                    }
                }
            }
        }

        /// <summary>
        /// This is the overridable hook LoadData awaits on a supported domain when auto redirect is
        /// not bypassed. Here it completes at once.
        /// </summary>
        protected virtual Task CanGoToAutoredirectScreen()
        {
            return Task.CompletedTask;
        }
    }
}
