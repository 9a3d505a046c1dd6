/*
 * Drives sign-in, sign-out and impersonation for the app on top of an account API service, and
 * pushes the server's login settings into the shared app service. The usual path is GetDomainInfo
 * (through UpdateLoginPreferences), then Authentication or Authenticate, then Login. Login loads
 * the profile, fetches auth parameters, resets every networking service and opens the main page.
 * Logout, StartImpersonation and FinishImpersonation all share LogoutUser to tear down per-user
 * state. StartImpersonation and FinishImpersonation then restore or swap the token and run Login
 * again. The login and logout URLs are kept in application properties through SaveParams and
 * LoadParams.
 */
using Acr.UserDialogs;
using AutoMapper;
using System;
using System.Threading.Tasks;
using Splat;
using Xamarin.Essentials;
using Xamarin.Forms;
using ZennoVex.Helpers;
using ZennoVex.Extensions;
using ZennoVex.Providers.Cookie;
using ZennoVex.Providers.Config;
using ZennoVex.Providers.PushNotifications;
using ZennoVex.Services.Api.Core.WebService;
using ZennoVex.Services.Api.Networking;
using ZennoVex.Services.App.Models.App;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Services.App;
using ZennoVex.Services.App.Services.DeferredActions;
using ZennoVex.Services.App.Services.News;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.Services.App.Subscriptions;
using ZennoVex.Services.Utilities.Debug;
using ZennoVex.Services.Utilities.Permissions;
using ZennoVex.Services.Utilities.Progress;
using ZennoVex.Services.Api.Services.Account;
using ZennoVex.Services.Api.Models.Notifications;
using ZennoVex.Services.Api.Core;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.App;
using ZennoVex.ViewModels.Login.Password.ChangePassword;
using FFImageLoading.Cache;
using FFImageLoading.Forms;
using ZennoVex.Services.Data.Core;
using ZennoVex.Services.Navigation;
using ZennoVex.Resources;

namespace ZennoVex.Services.App.Services.Account
{
    class AccountService : NetworkingService, IAccountService
    {
        /// <summary>
        /// Casts the base class's API service to the account-specific interface; this works only if
        /// the constructor was given an IAccountApiService.
        /// </summary>
        protected IAccountApiService ApiService => (IAccountApiService) base.ApiService;
        /// <summary>
        /// These service properties resolve through Splat's locator on every access rather than
        /// caching, so they return whatever is registered at the moment of the call.
        /// </summary>
        protected IUserProfileService UserProfileService => Locator.Current.GetService<IUserProfileService>();
        protected INavigationService NavigationService => Locator.Current.GetService<INavigationService>();
        protected IDeferredActionService DeferredActionService => Locator.Current.GetService<IDeferredActionService>();
        protected IAppService AppService => Locator.Current.GetService<IAppService>();
        IPermissionService PermissionService => Locator.Current.GetService<IPermissionService>();
        IPushNotification PushNotification => Locator.Current.GetService<IPushNotification>();
        IRestWebService RestWebService => Locator.Current.GetService<IRestWebService>();

        /// <summary>
        /// Guards _isLogout so reads and writes from different threads see a consistent value;
        /// Login clears the flag and Logout sets it to stop a second logout from running.
        /// </summary>
        readonly object _lockerIsLogout = new object();
        bool _isLogout;
        protected bool IsLogout
        {
            get
            {
                lock (_lockerIsLogout)
                {
                    return _isLogout;
                }
            }
            set
            {
                lock (_lockerIsLogout)
                {
                    _isLogout = value;
                }
            }
        }

        public string WebAppVersion { get; set; }
        public string LoginUrl { get; private set; } = string.Empty;
        public string LogoutUrl { get; private set; } = string.Empty;
        public string ServerName { get; private set; } = string.Empty;
        public AuthTypes AuthProvider { get; set; }
        /// <summary>
        /// Read by Login to skip the forced password-change prompt while acting as another user.
        /// </summary>
        public bool IsImpersonateMode { get; private set; }
        /// <summary>
        /// True only while TryToImpersonate or StartImpersonation is running; each resets it in a
        /// finally block, so it clears on every exit path including exceptions.
        /// </summary>
        public bool IsImpersonateProcessing { get; private set; }

        public AccountService(IAccountApiService apiService)
            : base(apiService)
        {

        }

        /// <summary>
        /// Both conditions must hold: the web service must report a session and a profile must be
        /// loaded, so a valid token with no profile still counts as signed out.
        /// </summary>
        public bool IsAuthenticated()
        {
            return Locator.Current.GetService<IWebService>().IsAuthenticated() && Locator.Current.GetService<IUserProfileService>().Profile != null;
        }

        public async Task<AppSupportLevel> GetDomainInfo()
        {
            // The handler returns true for a null or successful state and otherwise shows a
            // message chosen by error type before returning false; errors not listed show nothing.
            var result = await CallApiAsync(async () => await ApiService.GetDomainInfo(), (obj, state) =>
            {
                if (state == null || state.Success)
                    return true;

                switch (state.ApiErrorInfo.ApiError)
                {
                    case ApiError.TransportError:
                        StringHelper.ToToast(AppStrings.InvalidDomainTryAgain, ZennoVex.Providers.ToastNotifier.ToastType.Info);
                        break;

                    case ApiError.BlockedByIP:
                    case ApiError.Forbidden:
                        // The alert is posted to the main thread after a 250 ms delay, so the
                        // handler returns false without waiting for the dialog.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await Task.Delay(250);
                            await UserDialogs.Instance.AlertAsync(AppStrings.ScreenRestrictedOnThisNetwork, AppStrings.Error, AppStrings.OK);
                        });
                        break;
                    case ApiError.UnknownServerError:
                    case ApiError.ServiceUnavailable:
                        StringHelper.ToToast(AppStrings.ServiceTemporarilyUnavailable, ZennoVex.Providers.ToastNotifier.ToastType.Info);
                        break;

                }
                return false;
            }, false);

            if (result != null)
            {
                var supportLevel = result.AppSupportLevel.ConvertToEnum<AppSupportLevel>();
                // Any level other than SUPPORTED is returned at once, so none of the settings
                // below are applied for an unsupported domain.
                if (supportLevel != AppSupportLevel.SUPPORTED)
                    return supportLevel;

                // With an empty login URL, LoginUrl keeps its previous value and only
                // auto-redirect is switched off.
                if (string.IsNullOrEmpty(result.LoginUrl))
                {
                    AppService.IsAutoRedirectEnabled = false;
                }
                else
                {
                    LoginUrl = result.LoginUrl;
                    AppService.IsAutoRedirectEnabled = true;
                }

                var configProvider = Locator.Current.GetService<IConfigProvider>();
                // A BypassAutoRedirect MDM parameter set to true overrides the server:
                // auto-redirect ends up off even when a login URL was supplied.
                if (configProvider.IsMdmParamExist("BypassAutoRedirect"))
                {
                    AppService.IsBypassAutoRedirect = configProvider.GetMdmParam<bool>("BypassAutoRedirect");
                    if (AppService.IsBypassAutoRedirect)
                    {
                        AppService.IsAutoRedirectEnabled = false;
                    }
                }

                AuthProvider = result.AuthType.ConvertToEnum<ZennoVex.Services.App.Models.App.AuthTypes>();
                AppService.ResetPasswordEnabled = result.ResetPasswordEnabled;
                AppService.SendUserNameToIdP = result.SendUserNameToIdP;
                AppService.HasActiveSSOProvider = result.HasSAMLProviders;

                return AppSupportLevel.SUPPORTED;
            }
            else
            {
                // A null result is reported as UNKNOWN rather than NOT_SUPPORTED, so
                // UpdateLoginPreferences shows no version alert for it.
                return AppSupportLevel.UNKNOWN;
            }
        }

        public async Task<bool> UpdateLoginPreferences(string domainValue, bool isSharedDevice)
        {
            // The previous domain is kept so it can be put back if the new one does not check out.
            var oldBaseUrl = AppService.DomainUrl;

            var domainSet = await AppService.SetDomainUrl(domainValue);
            // If the domain cannot be set, the method returns false without contacting the server
            // or touching the saved domain.
            if (!domainSet)
                return false;

            var supportLevel = await GetDomainInfo();
            if (supportLevel == AppSupportLevel.SUPPORTED)
            {
                Coordinator.Instance.ShareDevice = isSharedDevice;
                await Xamarin.Forms.Application.Current.SavePropertiesAsync();
                return true;
            }
            else
            {
                // Only NOT_SUPPORTED gets an alert here; UNKNOWN relies on whatever the
                // GetDomainInfo handler already showed.
                if(supportLevel == AppSupportLevel.NOT_SUPPORTED)
                    await UserDialogs.Instance.AlertAsync(AppStrings.VersionNotCompatible, AppStrings.Notice, AppStrings.OK);
            }

            // Every non-SUPPORTED outcome falls through to here, restoring the old domain URL
            // before returning false.
            await AppService.SetDomainUrl(oldBaseUrl);
            return false;
        }

        public async Task<ServerSupport> CheckServerSupporting()
        {
            try
            {
                var appVersion = AppInfo.VersionString;
                var mobilePlatform = Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS ? SupportMobilePlatforms.Ios : SupportMobilePlatforms.Android;
                // With no base URL there is nothing to ask, so an empty ServerSupport is returned;
                // callers get three outcomes: empty object here or on exception, null when the
                // call fails, or a filled result.
                if (string.IsNullOrEmpty(RestWebService.BaseUrl))
                    return new ServerSupport();

                // Asked before sign-in, like the domain and auth-param calls, so no token can have expired.
                var result = await CallApiAsync(async () => await ApiService.GetServerSupportDetail(appVersion, (int)mobilePlatform), null, false);
        
                if (result == null)
                    return null;

                WebAppVersion = result.WebAppVersion;
                // A parse failure in new Version is not caught by IsServerObsolete but by the
                // outer catch, which returns an empty ServerSupport. For example, "2.9" is older
                // than 2.10 and marks the server obsolete.
                if (!string.IsNullOrWhiteSpace(result.WebAppVersion) && IsServerObsolete(new Version(result.WebAppVersion)))
                    result.SupportLevel = SupportLevels.ServerObsolete;
                // Any level other than ServerObsolete is normalised to Supported, so a server-sent
                // level is kept only when this method has decided the server is obsolete.
                if (result.SupportLevel != SupportLevels.ServerObsolete)
                    result.SupportLevel = SupportLevels.Supported;

                // The server name is fetched in the background and not awaited, so ServerName
                // keeps its previous value until that call completes.
                Task.Run(async () =>
                {
                    var name = await ApiService.GetServerName();
                    return ServerName = name;
                });

                return result;
            }
            catch (Exception exc)
            {
                exc.TrackError();
                return new ServerSupport();
            }
        }

        public async Task<string> GetServerName()
        {
            return await ApiService.GetServerName();
        }

        public async Task<bool> GetAuthParam(string userName)
        {
            // HandleAuthenticationApiState turns a failed call into a user message; a null result
            // then makes this method return false with nothing stored.
            var result = await CallApiAsync(async () => await ApiService.GetAuthParam(AppService.DomainUrl, userName), HandleAuthenticationApiState, false);

            if (result == null)
                return false;

            // This is the one place that sets LogoutUrl from the server; the three values are
            // persisted at once so LoadParams can restore them on a later start.
            AuthProvider = result.AuthType;
            LoginUrl = result.LoginUrl;
            LogoutUrl = result.LogoutUrl;

            await SaveParams();

            return true;
        }

        public async Task<bool> Authentication(string username, string password)
        {
            // Waits for dependency initialisation before any API call, because the call below
            // needs the instance id and registered services.
            await CheckDependencyStatus();

            var instanceId = await AppService.GetInstanceId();

            var authentication = await CallApiAsync(async () => await ApiService.Authentication(username, password, instanceId), HandleAuthenticationApiState, false);
            // A failed credential check stops here; the failure message has already been shown by
            // the state handler.
            if (!authentication)
                return false;

            return await Login();
        }

        public async Task<bool> Authenticate(string token, string refreshToken)
        {
            await CheckDependencyStatus();

            // ApiService.Authenticate is synchronous and takes existing tokens instead of
            // credentials; on success the refresh token is bound to this instance. The bind result
            // is not checked, so true is returned even if binding fails.
            if (ApiService.Authenticate(token, refreshToken))
            {
                await BindRefreshToken();

                return true;
            }

            return false;
        }

        public async Task<bool> Login()
        {
            var resultValue = false;
            var message = string.Empty;

            try
            {
                // Cleared first so a Logout that ran earlier does not block the next one.
                IsLogout = false;

                var profileLoaded = await UserProfileService.LoadUser();
                if (!profileLoaded)
                    return false;

                // Checked after the profile load because IsAuthenticated also requires a non-null
                // profile.
                if (!IsAuthenticated())
                    return false;

                var authParamResult = await GetAuthParam(UserProfileService.Profile.UserName);
                if (!authParamResult)
                    return false;

                // With a null Organization the comparison is null == false, which is false, so
                // login proceeds; only an explicit false blocks it.
                if (UserProfileService.Profile.Organization?.ModulesMobileOn == false)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await UserDialogs.Instance.AlertAsync(AppStrings.NotAvailableOnThisDomain, AppStrings.Error, AppStrings.OK);
                    });
                    return false;
                }

                // The prompt is skipped for SAML sign-in and in impersonation mode; a null
                // Organization again yields false through the null-conditional comparison.
                if (AuthProvider != AuthTypes.SAML && UserProfileService.Profile.Organization?.RequirePasswordChangeOnFirstLogin == true && !UserProfileService.Profile.IsPasswordChanged && !IsImpersonateMode)
                {
                    var changePasswordButtonResult = await UserDialogs.Instance.ConfirmAsync(AppStrings.YourOrganizationRequiresYouToChangePasswod, AppStrings.ChangeYourPassword, AppStrings.OK, AppStrings.Cancel);
                    // Both choices return false. Confirming opens the change-password modal, whose
                    // close action later registers push notifications and opens the main page in
                    // place of this method.
                    if (changePasswordButtonResult)
                    {
                        var changePasswordViewModel = await NavigationService.OpenModalAsync<ChangePasswordViewModel>();
                        changePasswordViewModel.IsCurrentPasswordRequired = false;
                        changePasswordViewModel.SuccessChangePasswordCloseAction = async () =>
                        {
                            await PushNotification.TryToRegisterPushNotifications(UserProfileService.Profile.PrimaryLocation);

                            NavigationService.OpenMainPage(UserProfileService.Settings.StartSettings.StartModule);
                        };
                    }
                    return false;
                }
                else
                {
                    try
                    {
                        // Clears the cached avatar for this user id, then resets the API state of
                        // every registered networking service so nothing from a previous session
                        // carries over.
                        await CachedImage.InvalidateCache(AttachmentHelper.GetUserIconUrl(UserProfileService.Profile.Id), CacheType.All, true);
                        foreach (var module in Locator.Current.GetServices<INetworkingService>())
                            module.ResetApiState();
                    }
                    catch (Exception exc)
                    {
                        // Each inner catch sets message before returning false; the finally block
                        // then shows it as a toast, so the user sees which step failed.
                        message = "Error: service invalidation";
                        exc.TrackError(message);
                        return false;
                    }


                    try
                    {
                        await PushNotification.TryToRegisterPushNotifications(UserProfileService.Profile.PrimaryLocation);
                    }
                    catch (Exception exc)
                    {
                        message = "Error: push registration";
                        exc.TrackError(message);
                        return false;
                    }

                   
                    // Waits again for dependency initialisation before navigating to the main
                    // page.
                    await CheckDependencyStatus();

                   
                    try
                    {
                        // Navigation happens only if the session is still valid; resultValue is
                        // still set to true when it is not.
                        if (IsAuthenticated())
                            NavigationService.OpenMainPage(UserProfileService.Settings.StartSettings.StartModule);
                    }
                    catch (Exception exc)
                    {
                        message = "Error: NavigationService.OpenMainPage";
                        exc.TrackError(message);
                        return false;
                    }

                    resultValue = true;
                }
            }
            catch (Exception exc)
            {
                // An exception outside the inner blocks is tracked with an empty message, so no
                // toast is shown for it.
                exc.TrackError(message);
            }
            finally
            {
                if (!string.IsNullOrWhiteSpace(message))
                    StringHelper.ToToast(message, ZennoVex.Providers.ToastNotifier.ToastType.Info);
            }

            return resultValue;
        }

        public async Task Logout(ApiError apiError = ApiError.None)
        {
            try
            {
                // Returns at once if a logout is already under way or there is no session, so
                // repeated calls from several failing requests run the teardown only once.
                if (IsLogout || !IsAuthenticated())
                    return;

                IsLogout = true;

                UserProfileService.Settings.Session.StopHandle();

                // Queried before LogoutUser runs; the answer is used only by the default branch to
                // warn that queued actions exist.
                var hasAnyDeferredActions = await DeferredActionService.HasAnyAction();

                await UserProfileService.DeleteImpersonatedUsers();

                await LogoutUser();

                IsImpersonateMode = false;

                // Each listed error is logged and shown with its own warning. The default branch
                // logs any other non-None error and warns only when deferred actions were pending.
                // For example, TokenExpiredError shows the token message even with queued actions.
                switch (apiError)
                {
                    case ApiError.TokenExpiredError:
                        DebugService.LogError(nameof(Logout) + ": " + nameof(ApiError.TokenExpiredError), apiError.ToString());
                        await UserDialogs.Instance.AlertAsync(AppStrings.TokenExpiredErrorMessage, AppStrings.Warning);
                        break;
                    case ApiError.ServiceUnavailable:
                        DebugService.LogError(nameof(Logout) + ": " + nameof(ApiError.ServiceUnavailable), apiError.ToString());
                        await UserDialogs.Instance.AlertAsync(AppStrings.ServiceUnavailableErrorMessage, AppStrings.Warning);
                        break;
                    case ApiError.BackgroundSessionExpired:
                        DebugService.LogError(nameof(Logout) + ": " + nameof(ApiError.BackgroundSessionExpired), apiError.ToString());
                        await UserDialogs.Instance.AlertAsync(AppStrings.SessionExpired, AppStrings.Warning);
                        break;
                    case ApiError.ForegroundSessionExpired:
                        DebugService.LogError(nameof(Logout) + ": " + nameof(ApiError.ForegroundSessionExpired), apiError.ToString());
                        await UserDialogs.Instance.AlertAsync(AppStrings.SessionExpired, AppStrings.Warning);
                        break;
                    default:
                        if (apiError != ApiError.None)
                            DebugService.LogError(nameof(Logout) + " error", apiError.ToString());
                        if (hasAnyDeferredActions)
                            await UserDialogs.Instance.AlertAsync(AppStrings.LogoutWithQueuedActions, AppStrings.Warning);
                        break;
                }

                
                // For FatalError the teardown above still runs, but the coordinator is not asked
                // to log out on the main thread.
                if (apiError != ApiError.FatalError)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Coordinator.Instance.Logout();
                    });
                }
            }
            catch (Exception exc)
            {
                // Exceptions are tracked and swallowed; IsLogout stays true until the next Login
                // clears it.
                exc.TrackError();
            }
        }

        public async Task<bool> RefreshToken()
        {
            var instanceId = await AppService.GetInstanceId();
            return await CallApiAsync(async () => await ApiService.RefreshToken(instanceId));
        }

        public async Task<bool> BindRefreshToken()
        {
            var instanceId = await AppService.GetInstanceId();
            // The third argument differs from RefreshToken, which uses the one-argument overload;
            // the refresh token comes from the base class's web service.
            return await CallApiAsync(async () => await ApiService.BindRefreshToken(WebService.RefreshToken, instanceId), null, true);
        }

        public async Task<bool> TryToImpersonate(User user)
        {
            try
            {
                IsImpersonateProcessing = true;

                var instanceId = await AppService.GetInstanceId();

                // The instance id is already fetched by this point, but a blank user id or login
                // returns false before any API call.
                if (string.IsNullOrWhiteSpace(user.Id) || string.IsNullOrWhiteSpace(user.Login))
                    return false;

                var oneTimeToken = await CallApiAsync(async () => await ApiService.GetOneTimeToken(user.Id), null, true);
                // A missing one-time token ends the attempt; otherwise it is used with the user's
                // login to call Impersonate.
                if (string.IsNullOrWhiteSpace(oneTimeToken))
                    return false;

                return await CallApiAsync(async () => await ApiService.Impersonate(user.Login, oneTimeToken, instanceId));
            }
            finally {
                IsImpersonateProcessing = false;
            }
        }

        public async Task<bool> StartImpersonation()
        {
            try
            {
                IsImpersonateProcessing = true;
                // The current user's state is torn down before the API service switches tokens,
                // then the new refresh token is bound to this instance.
                await LogoutUser();

                ApiService.StartImpersonation();

                await BindRefreshToken();

                // Set before Login so the forced password-change prompt is skipped for the
                // impersonated user.
                IsImpersonateMode = true;
              
                // If the impersonated login fails, the mode is cleared, state torn down again, the
                // original token restored and the original user logged back in. false is returned
                // whether or not that second login succeeds.
                if (!await Login())
                {
                    StringHelper.ToToast(AppStrings.ImpersonationEnded, ZennoVex.Providers.ToastNotifier.ToastType.Info);
                    IsImpersonateMode = false;
                    await LogoutUser();

                    ApiService.RestoreToken();

                    await Login();

                    return false;
                }

                return true;
            }
            catch(Exception ex)
            {
                ex.TrackError();
                return false;
            }
            finally
            {
                IsImpersonateProcessing = false;
            }
        }

        public async Task<bool> FinishImpersonation()
        {
            // The server must accept the end of impersonation first; on failure nothing local has
            // changed.
            if (!await CallApiAsync(async () => await ApiService.FinishImpersonation(UserProfileService.Profile.Id), null, true))
                return false;

            await LogoutUser();

            IsImpersonateMode = false;

            ApiService.RestoreToken();

            // If logging back in as the original user fails, the impersonated-user records are not
            // deleted and no toast is shown.
            if (!await Login())
                return false;

            StringHelper.ToToast(AppStrings.ImpersonationEnded, ZennoVex.Providers.ToastNotifier.ToastType.Info);

            await UserProfileService.DeleteImpersonatedUsers();

            return true;
        }

        /// <summary>
        /// Compares against a fixed client version: "2.9" gives 2.10 &gt; 2.9, so obsolete;
        /// "2.10.1" is newer and "2.10.0" also compares as greater than "2.10", so neither is
        /// obsolete.
        /// </summary>
        private bool IsServerObsolete(Version serverVersion)
        {
            try
            {
                var clientVersion = new Version("2.10");
                return clientVersion.CompareTo(serverVersion) > 0;
            }
            catch (Exception exc)
            {
                exc.TrackError();
                return false;
            }
        }

        /// <summary>
        /// Teardown shared by Logout and both impersonation paths. It stops queued and session
        /// work, clears caches and progress, and cancels all REST requests before the user Realm is
        /// disposed. Push registration is deleted before the API logout, then cookies and
        /// permissions are cleared.
        /// </summary>
        async Task LogoutUser()
        {
            DeferredActionService.StopQueue();

            UserProfileService.Settings.Session.StopHandle();

            await Locator.Current.GetService<INewsService>().InvalidateCache();

            Locator.Current.GetService<IProgressService>().ResetProgress();

            Locator.Current.GetService<IRestWebService>().CancelAll();

            await RealmHelper.Instance.DisposeUserRealm();

            await PushNotification.Delete();
            ApiService.Logout();

            Locator.Current.GetService<ICookiesProvider>().ClearAllCookies();

            PermissionService.ResetPermissions();
        }

        /// <summary>
        /// Writes both URLs to application properties under fixed keys and saves them, so
        /// LoadParams can read them back on a later start.
        /// </summary>
        public async Task SaveParams()
        {
            Application.Current.Properties["login_url"] = LoginUrl;
            Application.Current.Properties["logout_url"] = LogoutUrl;
            await Application.Current.SavePropertiesAsync();
        }

        /// <summary>
        /// A missing key leaves the current value in place; if a stored value is not a string, the
        /// cast throws and the catch tracks it. A failing login_url also skips reading logout_url.
        /// </summary>
        public void LoadParams()
        {
            try
            {
                if(Application.Current.Properties.ContainsKey("login_url"))
                    LoginUrl = (string)Application.Current.Properties["login_url"];

                if (Application.Current.Properties.ContainsKey("logout_url"))
                    LogoutUrl = (string)Application.Current.Properties["logout_url"];
            }
            catch (Exception exc)
            {
                exc.TrackError();
            }
        }

        /// <summary>
        /// Polls the initialisation flag once a second on the thread pool and has no timeout, so it
        /// waits until the flag turns true.
        /// </summary>
        async Task CheckDependencyStatus()
        {
            await Task.Run(async () =>
            {
                while (!DependencyContainer.IsAllInitilizationFinished)
                {
                    await Task.Delay(1000);
                }
            });
        }

        /// <summary>
        /// Shared by GetAuthParam and Authentication: true for a null or successful state,
        /// otherwise a toast or alert per error and false. Blocked-user and IP-block errors use a
        /// dialog, and any unlisted error shows a generic toast.
        /// </summary>
        bool HandleAuthenticationApiState(object sender, ApiState state)
        {
            if (state == null || state.Success)
                return true;

            switch (state.ApiErrorInfo.ApiError)
            {
                case ApiError.TransportError:
                case ApiError.UnknownServerError:
                case ApiError.ServiceUnavailable:
                    StringHelper.ToToast(AppStrings.ServiceTemporarilyUnavailable, ZennoVex.Providers.ToastNotifier.ToastType.Info);
                    break;
                case ApiError.BadRequest:
                    StringHelper.ToToast(AppStrings.UsernameOrPasswordDoNotMatch, ZennoVex.Providers.ToastNotifier.ToastType.Info);
                    break;
                case ApiError.NotFound:
                    StringHelper.ToToast(AppStrings.UsernameNotFound, ZennoVex.Providers.ToastNotifier.ToastType.Info);
                    break;
                case ApiError.UserBlocked:
                    UserDialogs.Instance.Alert(AppStrings.LoginHasFailedUserBlocked, AppStrings.Error, AppStrings.OK);
                    break;
                case ApiError.BlockedByIP:
                    UserDialogs.Instance.Alert(AppStrings.ScreenRestrictedOnThisNetwork, AppStrings.Error, AppStrings.OK);
                    break;
                default:
                    StringHelper.ToToast(AppStrings.Error, ZennoVex.Providers.ToastNotifier.ToastType.Info);
                    break;
            }
            return false;
        }

        public async Task<bool> PushNotificationRegistration(string registrationToken)
        {
            return await CallApiAsync(async () => await ApiService.PushNotificationRegistration(registrationToken, GetDefaultNameForNotificationServer()), null, true);
        }

        public async Task<bool> PushNotificationUnregistration(string registrationToken)
        {
            // Unlike the other push calls, this uses the one-argument CallApiAsync overload.
            return await CallApiAsync(async () => await ApiService.PushNotificationUnregistration(registrationToken, GetDefaultNameForNotificationServer()));
        }

        public async Task<NotificationPrimaryLocationDto> PushNotificationAddPrimaryLocation(string registrationToken, string locationId)
        {
            return await CallApiAsync(async () => await ApiService.PushNotificationAddPrimaryLocation(registrationToken, locationId, GetDefaultNameForNotificationServer()), null, true);
        }

        public async Task<bool> PushNotificationChangePrimaryLocation(string registrationToken, string locationId)
        {
            return await CallApiAsync(async () => await ApiService.PushNotificationChangePrimaryLocation(registrationToken, locationId, GetDefaultNameForNotificationServer()), null, true);
        }

        public async Task<bool> PushNotificationDeletePrimaryLocation(string registrationToken, string locationId)
        {
            return await CallApiAsync(async () => await ApiService.PushNotificationDeletePrimaryLocation(registrationToken, locationId, GetDefaultNameForNotificationServer()), null, true);
        }

        /// <summary>
        /// Maps the running platform to the notification service name sent with every push call; on
        /// any other platform the initial value is returned unchanged.
        /// </summary>
        string GetDefaultNameForNotificationServer()
        {
            var nameNotificationServer = "";

            switch (Xamarin.Forms.Device.RuntimePlatform)
            {
                case Xamarin.Forms.Device.Android:
                    nameNotificationServer = "GCM";
                    break;

                case Xamarin.Forms.Device.iOS:
                    nameNotificationServer = "APNS";
                    break;
            }

            return nameNotificationServer;
        }
    }
}
