/*
 * Drives the shared-device sign-in screen. LoadData reads the stored user profiles and domain
 * info, then fills UsersList on the main thread and sizes the list view. Tapping a profile runs
 * UserSelect, which checks the user with AccountService and then either opens the SAML page or
 * prompts for a password and runs the local login. Removing a profile deletes it from storage and
 * from the list. IsLoading acts as a shared gate: UserSelect and UserRemove do nothing while it is
 * set, and the login paths leave it set only after authentication succeeds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Splat;
using AutoMapper;
using FFImageLoading;
using Acr.UserDialogs;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.UserProfile;
using ZennoVex.Providers;
using ZennoVex.Providers.Config;
using ZennoVex.Resources;
using ZennoVex.Services.App.Services.App;
using ZennoVex.Styles;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Login.LoginPreferences;
using ZennoVex.ViewModels.Login.OrganizationLogin;
using ZennoVex.ViewModels.Login.SamlAuth;
using ZennoVex.ViewModels.Login.SharedLoginLocal;
using ZennoVex.ViewModels.Login.SharedLoginSAML;
using ZennoVex.Views.Login;
using ZennoVex.Views.Login.OrganizationLogin;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ZennoVex.ViewModels.Login.SharedDeviceAuth
{
    public class SharedDeviceAuthViewModel : BaseViewModel
    {
        /// <summary>
        /// Resolved from the Splat locator on every access rather than cached.
        /// </summary>
        private IAppService AppService => Splat.Locator.Current.GetService<IAppService>();

        #region --Entry properties--

        public string UserNameValue
        {
            get => _userNameValue;
            set
            {
                _userNameValue = value;
                OnPropertyChanged();
            }
        }
        public string PasswordValue
        {
            get => _passwordValue;
            set
            {
                _passwordValue = value;
                OnPropertyChanged();
            }
        }
        public ObservableCollection<UserProfileVm> UsersList
        {
            get => _usersList;
            set
            {
                _usersList = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Setting it raises a notification for every property, not only this one.
        /// </summary>
        public double UsersListViewHeight
        {
            get => _usersListViewHeight;
            set
            {
                _usersListViewHeight = value;
                OnAllPropertiesChanged();
            }
        }
        public bool IsNeedToShowSamlLoginButton
        {
            get => _isNeedToShowSamlLoginButton;
            set
            {
                _isNeedToShowSamlLoginButton = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// This is the height the view reports. Each set recomputes UsersListViewHeight before
        /// notifying all properties.
        /// </summary>
        public double HeightForUsersVariantsLogin
        {
            get => _heightForUsersVariantsLogin;
            set
            {
                _heightForUsersVariantsLogin = value;
                UpdateUsersListViewHeight();
                OnAllPropertiesChanged();
            }
        }
        public bool IsForgotPasswordVisible
        {
            get => _isForgotPasswordVisible;
            set
            {
                _isForgotPasswordVisible = value;
                OnPropertyChanged();
            }
        }
        public bool IsUserListInitialization
        {
            get => _isUserListInitialization;
            set
            {
                _isUserListInitialization = value;
                OnPropertyChanged();
            }
        }
        public bool IsAuthenticationSuccess
        {
            get => _isAuthenticationSuccess;
            set
            {
                _isAuthenticationSuccess = value;
                OnPropertyChanged();
            }
        }
        #endregion

        public override bool AllowOfflineExecution => true;
        public bool IsPreferencesAvailable
        {
            get => _isPreferencesAvailable;
            set
            {
                _isPreferencesAvailable = value;
                OnPropertyChanged();
            }
        }

        #region -- Overrides --
        /// <summary>
        /// UserLogin validates these backing fields directly rather than the properties.
        /// </summary>
        protected string _userNameValue = string.Empty;
        protected string _passwordValue = string.Empty;
        protected ObservableCollection<UserProfileVm> _usersList = new ObservableCollection<UserProfileVm>();
        private double _usersListViewHeight;
        private bool _isForgotPasswordVisible = true;
        private bool _isUserListInitialization = true;
        private bool _isNeedToShowSamlLoginButton;
        private double _heightForUsersVariantsLogin;
        private bool _isAuthenticationSuccess;
        private bool _isPreferencesAvailable;

        /// <summary>
        /// Clears the FFImageLoading memory cache. It reads the SAML-button and forgot-password
        /// visibility from the app service once, at construction.
        /// </summary>
        public SharedDeviceAuthViewModel()
        {
            ImageService.Instance.InvalidateMemoryCache();

            IsNeedToShowSamlLoginButton = AppService.HasActiveSSOProvider;
            IsForgotPasswordVisible = AppService.ResetPasswordEnabled;
        }

        public override async Task LoadData()
        {
            await base.LoadData();
            IsLoading = true;

            var users = Mapper.Map<IList<ZennoVex.Services.App.Models.UserProfile.UserProfile>, IList<UserProfileVm>>(await UserProfileService.GetAll());
            await AccountService.GetDomainInfo();

            try
            {
                // Preferences stay available unless the config provider holds a ChangeDomain MDM
                // parameter, in which case that parameter's boolean value decides. If the read
                // throws, the error is tracked and the property keeps its prior value.
                IsPreferencesAvailable =  Splat.Locator.Current.GetService<IConfigProvider>().IsMdmParamExist("ChangeDomain") ? Splat.Locator.Current.GetService<IConfigProvider>().GetMdmParam<bool>("ChangeDomain") : true;
            }
            catch (Exception exception)
            {
                exception.TrackError();
            }

            // The list and height updates run on the main thread because bound UI observes them.
            // Clearing IsUserListInitialization here is what lets OpenPreferences proceed.
            Device.BeginInvokeOnMainThread(() =>
            {
                UsersList = new ObservableCollection<UserProfileVm>(users);
                UpdateUsersListViewHeight();   
                IsUserListInitialization = false;
                IsLoading = false;
            });
        }

        /// <summary>
        /// The guards run in order. No internet shows the connection alert, and a blank username or
        /// password shows a toast. Only the Local provider reaches LocalLogin; every other provider
        /// gets the invalid-login-type toast.
        /// </summary>
        protected async Task UserLogin()
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                ErrorService.BadConnectionErrorAlert();
                return;
            }

            if (string.IsNullOrWhiteSpace(_passwordValue) || string.IsNullOrWhiteSpace(_userNameValue))
            {
                StringHelper.ToToast(AppStrings.PleaseEnterUsernameAndPassword);
                return;
            }

            switch (AccountService.AuthProvider)
            {
                case ZennoVex.Services.App.Models.App.AuthTypes.Local:
                    await LocalLogin();
                    break;
                default:
                    StringHelper.ToToast(AppStrings.InvalidLoginType);
                    break;
            }
        }

        /// <summary>
        /// Leaves IsLoading on only when authentication returned true. A false result or an
        /// exception turns it off; an exception also leaves IsAuthenticationSuccess unchanged.
        /// </summary>
        private async Task LocalLogin()
        {
            IsLoading = true;

            try
            {
                IsAuthenticationSuccess = await AccountService.Authentication(_userNameValue, _passwordValue);
                IsLoading = IsAuthenticationSuccess;
            }
            catch
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Ignored until LoadData has finished filling the user list.
        /// </summary>
        private async Task OpenPreferences()
        {
            if (IsUserListInitialization)
            {
                return;
            }

            await NavigationService.OpenModalAsync<LoginPreferencesViewModel>();
        }
        #endregion

        /// <summary>
        /// IsAuthenticationSuccess is reset first, so the finally block turns IsLoading off on
        /// every early return and on the SAML path. Loading stays on only when a local login made
        /// in this call succeeded. The tapped item must be a UserProfileVm that
        /// AccountService.GetAuthParam finds. The profile is then stored again before the code
        /// branches on AccountService.AuthProvider.
        /// </summary>
        protected async Task UserSelect(object param)
        {
            if (IsLoading)
            {
                return;
            }

            try
            {
                IsLoading = true;
                IsAuthenticationSuccess = false;

                var item = (param as ItemTappedEventArgs)?.Item;

                var userData = item as UserProfileVm;

                if (userData == null)
                {
                    return;
                }

                var isUserFound = await AccountService.GetAuthParam(userData.UserName);

                if (!isUserFound)
                {
                    return;
                }

                await UserProfileService.Insert(Mapper.Map<UserProfileVm, ZennoVex.Services.App.Models.UserProfile.UserProfile>(userData));

                if (AccountService.AuthProvider == ZennoVex.Services.App.Models.App.AuthTypes.SAML)
                {
                    // A SAML user with no login URL stops here without navigating, since
                    // SamlAuthViewModel loads that URL.
                    if (string.IsNullOrWhiteSpace(AccountService.LoginUrl))
                    {
                        return;
                    }

                    await NavigationService.OpenAsync<SamlAuthViewModel>();
                }
                else if (AccountService.AuthProvider == ZennoVex.Services.App.Models.App.AuthTypes.Local)
                {
                    UserNameValue = userData.UserName;
                    PasswordValue = string.Empty;

                    var result = await UserDialogs.Instance.PromptAsync(
                        $@"{AppStrings.EnterPasswordFor} {userData.UserName}.",
                        AppStrings.SignInToZennoVex,
                        AppStrings.Ok,
                        AppStrings.Cancel, AppStrings.Password, InputType.Password);

                    // Cancelling the first prompt ends the selection with no login attempt.
                    if (!result.Ok)
                        return;

                    PasswordValue = result.Value;

                    // An empty first entry gets one retry prompt. Login runs only if the retry is
                    // confirmed with a non-empty password; otherwise the flow ends.
                    if (string.IsNullOrEmpty(result.Value))
                    {
                        result = await UserDialogs.Instance.PromptAsync(
                            $@"{AppStrings.EnterPassword}",
                            AppStrings.Error,
                            AppStrings.Ok,
                            AppStrings.Cancel, AppStrings.Password, InputType.Password);

                        PasswordValue = result.Value;
                        if (result.Ok && !string.IsNullOrEmpty(result.Value))
                            await UserLogin();
                        return;
                    }

                    await UserLogin();
                }
            }
            finally
            {
                IsLoading = IsAuthenticationSuccess;
            }
        }

        /// <summary>
        /// Deletes the profile from storage before removing it from the bound list and resizing the
        /// view. Does nothing while IsLoading is set or when the parameter is not a UserProfileVm.
        /// </summary>
        private async Task UserRemove(object param)
        {
            if (IsLoading)
            {
                return;
            }

            var userData = param as UserProfileVm;

            if (userData == null)
            {
                return;
            }

            await UserProfileService.Delete(Mapper.Map<UserProfileVm, ZennoVex.Services.App.Models.UserProfile.UserProfile>(userData));

            UsersList.Remove(userData);
            UpdateUsersListViewHeight();
        }

        /// <summary>
        /// Each row counts as 60 units, and the total is capped at 300, or at
        /// HeightForUsersVariantsLogin minus 50 once the view has reported a positive height. For
        /// example, 4 users give 240, while 6 users give 360, which is capped to 300. With a
        /// reported height of 400, the cap becomes 350. An empty or null list gives 0.
        /// </summary>
        private void UpdateUsersListViewHeight()
        {
            var maxHeight = 300d;

            if (UsersList != null && UsersList.Count > 0)
            {
                if (HeightForUsersVariantsLogin > 0)
                {
                    maxHeight = HeightForUsersVariantsLogin - 100d + 50d;
                }

                double listView = UsersList.Count * 60;
                UsersListViewHeight = listView > maxHeight ? maxHeight : listView;
                return;
            }

            UsersListViewHeight = 0;
        }

        #region -- Commands --

        /// <summary>
        /// Each getter builds a new LockedCommand on every read.
        /// </summary>
        public ICommand OpenPreferencesCommand => new LockedCommand(OpenPreferences);
        public ICommand OpenLocalLoginCommand => new LockedCommand(OpenLocalLogin);
        public ICommand OpenSAMLLoginCommand => new LockedCommand(OpenSAMLLogin);
        public ICommand UserSelectCommand => new LockedCommand(new Func<object, Task>(UserSelect));
        public ICommand UserRemoveCommand => new LockedCommand(new Func<object, Task>(UserRemove));

        #endregion

        async Task OpenLocalLogin() => await NavigationService.OpenModalAsync<SharedLoginLocalViewModel>();

        /// <summary>
        /// Opens the organization login page only when IsAutoRedirectEnabled and SendUserNameToIdP
        /// are both true. Otherwise the shared SAML login page opens modally.
        /// </summary>
        async Task OpenSAMLLogin()
        {
            if (AppService.IsAutoRedirectEnabled && AppService.SendUserNameToIdP)
            {
                await NavigationService.OpenAsync<OrganizationLoginViewModel>();
            }
            else
            {
                await NavigationService.OpenModalAsync<SharedLoginSAMLViewModel>();
            }
        }
    }
}
