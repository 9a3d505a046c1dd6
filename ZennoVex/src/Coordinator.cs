/*
 * Drives app start-up and the choice of login screen through a single shared instance. Initialize
 * registers the dependencies that every later Locator lookup needs, so it must run before Launch
 * or any other member that resolves services. Launch then goes to OpenLoginPage, the start-up page
 * takes over, and LaunchLoginFlow later picks a login screen from MDM parameters and app settings.
 * The shared-device flag, first-launch flag and per-domain Raygun ids are persisted in
 * Application.Current.Properties. Logout and the error pages route back into this same flow, and
 * their retry actions call the shared instance.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using ZennoVex.Extensions;
using ZennoVex.Providers.Config;
using ZennoVex.Resources;
using ZennoVex.Services.App.Services.Account;
using ZennoVex.Services.App.Services.App;
using ZennoVex.Services.Api.Core;
using ZennoVex.Services.Api.Extensions;
using ZennoVex.Services.Data.Core;
using ZennoVex.Services.Navigation;
using ZennoVex.Services.Utilities.Device;
using ZennoVex.Styles;
using Xamarin.Essentials;
using Xamarin.Forms;
using ZennoVex.Converters;
using Splat;
using FFImageLoading;
using Newtonsoft.Json;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Syncfusion.Licensing;
using ZennoVex.ViewModels.MobileIron;

namespace ZennoVex
{
    public class Coordinator
    {
        public static readonly Coordinator Instance = new Coordinator();

        private const string IS_SHARED_DEVICE = "is_shared_device";
        private const string FIRST_LAUNCH = "first_launch";
        public const string RaygunHeader = "raygun_id_";


        /// <summary>
        /// These resolve the service on every access instead of caching it, so they work only after
        /// DependencyContainer.PrimaryRegistration has run.
        /// </summary>
        private IAccountService AccountService { get { return Locator.Current.GetService<IAccountService>(); } }
        private INavigationService NavigationService { get { return Locator.Current.GetService<INavigationService>(); } }
        private IAppService AppService { get { return Locator.Current.GetService<IAppService>(); } }

        public Action<string> RaygunInvalidate { get; set; }
        public Action<bool> RaygunUserMonitoringInvalidate;

        public bool ShareDevice
        {
            // Returns false when nothing is stored yet. A stored value is unboxed as bool.
            get => Application.Current.Properties.ContainsKey(IS_SHARED_DEVICE) && (bool)Application.Current.Properties[IS_SHARED_DEVICE];
            set => Application.Current.Properties[IS_SHARED_DEVICE] = value;
        }

        /// <summary>
        /// Defaults to true until a value has been stored. Reading it also has side effects: when
        /// the MDM DomainUrl parameter is non-blank, the getter stores false, passes that URL to
        /// IAppService.SetDomainUrl, and returns false no matter what was stored before.
        /// </summary>
        public bool FirstLaunch
        {
            get
            {
                var payload = true;
                if(Application.Current.Properties.ContainsKey(FIRST_LAUNCH))
                {
                    payload = (bool)Application.Current.Properties[FIRST_LAUNCH];
                }

                var domainUrl = Locator.Current.GetService<IConfigProvider>().GetMdmParam<string>("DomainUrl");

                if(!string.IsNullOrWhiteSpace(domainUrl))
                {
                    Application.Current.Properties[FIRST_LAUNCH] = false;
                    Locator.Current.GetService<IAppService>().SetDomainUrl(domainUrl);
                    payload = false;
                }

                return payload;
            }
            set => Application.Current.Properties[FIRST_LAUNCH] = value;
        }

        private
        Coordinator() { }


        /// <summary>
        /// The steps run in order inside one try block, so an exception at any step skips every
        /// step after it and is only tracked. The dependency registration has to come first because
        /// InitRaygunFromStart and the AppService calls below resolve services through Locator.
        /// </summary>
        public void Initialize()
        {
            try
            {
                DependencyContainer.PrimaryRegistration();

                JsonConvert.DefaultSettings = () => new JsonSerializerSettings
                {
                    ReferenceLoopHandling = ReferenceLoopHandling.Ignore
                };

                SyncfusionLicenseProvider.RegisterLicense(Config.SyncfusionLicenseKey);

                StyleLoader.Init();
                ConverterContainer.Init();
                
                InitRaygunFromStart();

                RealmHelper.Instance.DisposeUserRealm();
                RealmHelper.Instance.ConfigureCommonRealm();

                // Runs as a fire-and-forget task, so the AppCenter user id may be set after
                // Initialize has already returned.
                Task.Run(async () => AppCenter.SetUserId(await Locator.Current.GetService<IAppService>().GetInstanceId()));

                // These static values fill the user-agent details: app version, platform, OS
                // version, and a combined string made of manufacturer, model and idiom.
                UserAgentRequestExtension.Version = AppInfo.VersionString;
                UserAgentRequestExtension.Platform = DeviceInfo.Platform.ToString();
                UserAgentRequestExtension.OsVersion = DeviceInfo.VersionString;
                UserAgentRequestExtension.DeviceInfo = $"{DeviceInfo.Manufacturer} {DeviceInfo.Model} {DeviceInfo.Idiom}";

              
                DeviceService.DisplayInfo = DeviceDisplay.MainDisplayInfo;

                AppService.IsLaunchingFlow = true;
            }
            catch (Exception ex)
            {
                ex.TrackError();
            }
        }

        /// <summary>
        /// Raygun ids are keyed per domain. For domain "x" the key is "raygun_id_x". When no domain
        /// is set, the callback is not invoked. When a domain is set but no id is stored, the
        /// callback is invoked with null.
        /// </summary>
        private void InitRaygunFromStart()
        {
            var domain = Locator.Current.GetService<IAppService>().DomainUrl;

            if (string.IsNullOrWhiteSpace(domain)) return;

            string raygunId = null;
            if (Application.Current.Properties.ContainsKey($"{RaygunHeader}{domain}"))
            {
                raygunId = (string)Application.Current.Properties[$"{RaygunHeader}{domain}"];
            }

            RaygunInvalidate?.Invoke(raygunId);
        }

        /// <summary>
        /// Blank domains and empty ids are ignored. Otherwise the id is stored under the same
        /// per-domain key that InitRaygunFromStart reads, the properties are saved without being
        /// awaited, and the callback is notified.
        /// </summary>
        public void UpdateRaygunState(string raygunId)
        {
            var domain = Locator.Current.GetService<IAppService>().DomainUrl;
            if (string.IsNullOrWhiteSpace(domain) || string.IsNullOrEmpty(raygunId)) return;

            Application.Current.Properties[$"{RaygunHeader}{domain}"] = raygunId;
            Application.Current.SavePropertiesAsync();

            RaygunInvalidate?.Invoke(raygunId);
        }

        #region Platform launch

        public async Task OpenMobileIronFailedPage()
        {
            await NavigationService.OpenAsync<MobileIronFailedViewModel>();
        }

        /// <summary>
        /// Without internet it shows the error page, whose retry action calls Launch again. The
        /// MobileIron loading page is used only when Config.MobileIronSupporting is set. In all
        /// other cases it goes straight to OpenLoginPage.
        /// </summary>
        public async Task Launch()
        {
            Console.WriteLine("Coordinator.Launch");
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await NavigationService.OpenAsync<ViewModels.Login.Error.LoginErrorViewModel>(null, initVm =>
                {
                    initVm.MessageText = AppStrings.NoInternet;
                    initVm.DetailText = AppStrings.PleaseTryAgainWhenInternet;
                    initVm.TryAction = async () => await Instance.Launch();
                });
                return;
            }
            
            if (Config.MobileIronSupporting)
            {
               await NavigationService.OpenAsync<MobileIronLoadingViewModel>();
            }
            else
            {
                await OpenLoginPage();
            }
        }

        #endregion

        public async Task OpenLoginPage()
        {
            // This repeats the connectivity check because the method is also reached from retry
            // actions. Here the retry action calls OpenLoginPage rather than Launch.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await NavigationService.OpenAsync<ViewModels.Login.Error.LoginErrorViewModel>(null, initVm =>
                {
                    initVm.MessageText = AppStrings.NoInternet;
                    initVm.DetailText = AppStrings.PleaseTryAgainWhenInternet;
                    initVm.TryAction = async () => await Instance.OpenLoginPage();
                });
                return;
            }

            try
            {
                // A failure while clearing the image memory cache is only written to the console,
                // so login still continues.
                ImageService.Instance.InvalidateMemoryCache();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.StackTrace);
            }

            var cfgProvider = Locator.Current.GetService<IConfigProvider>();
            // The MDM value overrides the persisted ShareDevice flag only when the parameter
            // exists. If it is absent, the previously stored value stays in place.
            if (cfgProvider.IsMdmParamExist("SharedDevice"))
            {
                ShareDevice = cfgProvider.GetMdmParam<bool>("SharedDevice");
            }
            
            try
            {
                // If opening the start-up page throws, the exception is tracked and an error page
                // showing FatalError text is opened instead. That page has no retry action.
                await NavigationService.OpenAsync<ViewModels.Startup.StartupViewModel>().ConfigureAwait(true);
            }
            catch (Exception ex)
            {
                var errorText = "Launch is failed.";
                await NavigationService.OpenAsync<ViewModels.Login.Error.LoginErrorViewModel>(null, initVm =>
                {
                    initVm.FatalError = errorText;
                });
                ex.TrackError(errorText);
            }
        }

        /// <summary>
        /// An MDM SAML login takes priority. After that, with auto-redirect on, the shared-device
        /// screen is chosen only when the device is shared and the user name is sent to the IdP,
        /// and the organization login is used otherwise. With auto-redirect off, a shared device
        /// gets the shared-device screen and all others get simple auth.
        /// </summary>
        public async Task LaunchLoginFlow()
        {
            if (await TryMdmLogin())
            {
                await NavigationService.OpenAsync<ViewModels.Login.SamlAuth.SamlAuthViewModel>();
                return;
            }
            
            if (AppService.IsAutoRedirectEnabled)
            {
                if (ShareDevice && AppService.SendUserNameToIdP)
                {
                   await NavigationService.OpenAsync<ViewModels.Login.SharedDeviceAuth.SharedDeviceAuthViewModel>();
                }
                else
                {
                    await NavigationService.OpenAsync<ViewModels.Login.OrganizationLogin.OrganizationLoginViewModel>();
                }
            }
            else if(ShareDevice)
            {
                await NavigationService.OpenAsync<ViewModels.Login.SharedDeviceAuth.SharedDeviceAuthViewModel>();
            }
            else
            {
                await NavigationService.OpenAsync<ViewModels.Login.SimpleAuth.SimpleAuthViewModel>();
            }
        }

        /// <summary>
        /// IsLaunchingFlow is cleared at once, while navigation is queued on the main thread. The
        /// method therefore returns before any page opens. SAML sessions that have a logout URL go
        /// through the SSO logout page, and every other session re-enters LaunchLoginFlow.
        /// </summary>
        public void Logout()
        {
            AppService.IsLaunchingFlow = false;
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (AccountService.AuthProvider.Equals(Services.App.Models.App.AuthTypes.SAML)
                    && !string.IsNullOrWhiteSpace(AccountService.LogoutUrl))
                {
                    await NavigationService.OpenAsync<ViewModels.Login.SSOLogout.SSOLogoutViewModel>(null, null, true, false);
                }
                else
                {
                    await LaunchLoginFlow();
                }
            });
        }

        /// <summary>
        /// Returns true only when the MDM UserId parameter is non-blank, GetAuthParam succeeds for
        /// that id, and the account's AuthProvider is SAML. The provider is checked only after
        /// GetAuthParam has returned true.
        /// </summary>
        private async Task<bool> TryMdmLogin()
        {
            var userId = Locator.Current.GetService<IConfigProvider>().GetMdmParam<string>("UserId");

            if (string.IsNullOrWhiteSpace(userId)) return false;

            if (!await AccountService.GetAuthParam(userId)) return false;

            if (AccountService.AuthProvider != Services.App.Models.App.AuthTypes.SAML)
                return false;

            return true;
        }

        /// <summary>
        /// The retry action always goes back to OpenLoginPage, whatever error produced this page.
        /// </summary>
        public async Task OpenLoginErrorPage(string errorMessage, string errorDetailMessage = null)
        {
            await NavigationService.OpenAsync<ViewModels.Login.Error.LoginErrorViewModel>(null, initVm =>
            {
                initVm.MessageText = errorMessage;
                initVm.DetailText = errorDetailMessage;
                initVm.TryAction = async () => await Instance.OpenLoginPage();
            });
        }

        public async Task OpenFatalErrorPage(
            string errorMessage, string errorDetailMessage = null, Exception exception = null)
        {
            // When an exception is passed, it is tracked with the detail message, or with "Fatal
            // error" if the detail is blank.
            exception?.TrackError(!string.IsNullOrWhiteSpace(errorDetailMessage) ? errorDetailMessage : "Fatal error");

            try
            {
                // Logout and the dropping of both Realms share one try block, so a failure in any
                // of them skips the rest and is tracked. The error page is still shown afterwards.
                await AccountService.Logout(ApiError.FatalError);
                await RealmHelper.Instance.DropUserRealm().ConfigureAwait(true);
                await RealmHelper.Instance.DropCommonRealm().ConfigureAwait(true);
            }
            catch (Exception ex)
            {
                ex.TrackError();
            }
            

            // The page is opened on the main thread without being awaited, so the returned task
            // may finish before the page appears.
            Device.BeginInvokeOnMainThread(async () =>
                await NavigationService.OpenAsync<ViewModels.Login.Error.LoginErrorViewModel>(null, initVm =>
                    {
                        initVm.MessageText = errorMessage;
                        initVm.DetailText = errorDetailMessage;
                        initVm.TryAction = async () => await Instance.OpenLoginPage();
                    },
                    true,
                    true));
        }
    }
}
