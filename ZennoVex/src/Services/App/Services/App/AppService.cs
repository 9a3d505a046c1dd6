/*
 * Holds app-wide settings in Application.Current.Properties, which survive restarts once
 * SavePropertiesAsync runs: the server domain, a per-install instance id and four sign-in flags.
 * SetDomainUrl strips the protocol, passes the domain to the API service and saves it. LoadParams
 * reads the stored values back after SaveParams has written them. The score coloring config is
 * cached through UserKeyValueService and refetched once per SynchronizeAppData cycle. File,
 * translation and log requests go through the inherited CallApiAsync.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using ZennoVex.Extensions;
using ZennoVex.Providers.Analytics;
using ZennoVex.Providers.ToastNotifier;
using ZennoVex.Resources;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Multilingual;
using ZennoVex.Services.Api.Services.App;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Services.Account;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.Settings;
using ZennoVex.Services.App.Subscriptions;
using ZennoVex.Services.Utilities.Permissions;
using Microsoft.AppCenter.Analytics;
using Splat;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using static ZennoVex.Helpers.StringHelper;
using ILocationService = ZennoVex.Services.App.Services.Common.ILocationService;

namespace ZennoVex.Services.App.Services.App
{
    /// <inheritdoc cref="IAppService" />
    internal class AppService : NetworkingService, IAppService
    {
        private const string HttpsProtocol = "https";
        private const string HttpProtocol = "http";
        /// <summary>
        /// Keys into Application.Current.Properties; LoadParams and SaveParams must use the same
        /// key for each value, or saved values will not be read back.
        /// </summary>
        private const string DomainKey = "domain";
        private const string IsAutoRedirectEnabledKey = "auto_redirect";
        private const string SendUserNameToIdPKey = "send_user_name_to_idP";
        private const string HasActiveSsoProviderKey = "has_active_sso_provider";
        private const string ResetPasswordEnabledKey = "reset_password_enabled";
        private const string InstanceIdKey = "instance_id";

        /// <summary>
        /// Stays false until SynchronizeScoreCustomColoringConfig completes, and SynchronizeAppData
        /// sets it false again so the next read goes back to the API.
        /// </summary>
        private bool _isScoreCustomColoringSync;

        protected IAppApiService ApiService => (IAppApiService)base.ApiService;
        /// <summary>
        /// Resolved from the Splat locator on every access rather than cached, so the registration
        /// current at call time is used.
        /// </summary>
        protected ILocationService LocationService => Locator.Current.GetService<ILocationService>();
        protected IUserKeyValueService UserKeyValueService => Locator.Current.GetService<IUserKeyValueService>();
        protected ISupportGroupService SupportGroupService => Locator.Current.GetService<ISupportGroupService>();
        protected IPermissionService PermissionService => Locator.Current.GetService<IPermissionService>();

        public static readonly TimeSpan TasksMiscDataSynchronizationInterval = new TimeSpan(0, 30, 0);
        public static readonly TimeSpan UserMiscDataSynchronizationInterval = new TimeSpan(0, 30, 0);

        public AppService(IAppApiService appApiService) : base(appApiService)
        {
            // Only fills DomainUrl from storage; the API service receives the domain when
            // SetDomainUrl runs, for example from LoadParams.
            if (Application.Current.Properties.ContainsKey(DomainKey))
            {
                DomainUrl = (string)Application.Current.Properties[DomainKey];
            }
        }

        /// <inheritdoc />
        public string DomainUrl { get; private set; }

        /// <inheritdoc />
        public string HttpUrl => $"{HttpsProtocol}://{DomainUrl}";

        /// <inheritdoc />
        public async Task<bool> SetDomainUrl(string domain)
        {
            // Any exception from cleaning, tracking, the API service or saving shows a toast and
            // returns false; DomainUrl may already hold the new value by then.
            try
            {
                if (string.IsNullOrWhiteSpace(domain))
                {
                    return false;
                }

                DomainUrl = CleanDomainProtocols(domain);

                if (!string.IsNullOrEmpty(DomainUrl))
                {
                    Locator.Current.GetService<IAnalyticsProvider>().TrackHostName(DomainUrl);
                }

                ApiService.SetDomainUrl(DomainUrl);
                Application.Current.Properties[DomainKey] = DomainUrl;
                await Application.Current.SavePropertiesAsync();
                return true;
            }
            catch (Exception)
            {
                AppStrings.InvalidDomainTryAgain.ToToast(ToastType.Info);
                return false;
            }
        }

        /// <summary>
        /// Creates a GUID on first call and saves it, so every later call returns that same id
        /// until the stored properties are cleared.
        /// </summary>
        public async Task<string> GetInstanceId()
        {
            if (!Application.Current.Properties.ContainsKey(InstanceIdKey))
            {
                var newId = Guid.NewGuid().ToString();
                Application.Current.Properties[InstanceIdKey] = newId;
                await Application.Current.SavePropertiesAsync();
            }

            return (string)Application.Current.Properties[InstanceIdKey];
        }

        private string CleanDomainProtocols(string value)
        {
            return value?.Replace("http://", "")
                .Replace("https://", "");
        }

        /// <summary>
        /// SaveParams persists the next four flags in this group; IsBypassAutoRedirect and
        /// IsLaunchingFlow are held only in memory.
        /// </summary>
        public bool IsAutoRedirectEnabled { get; set; }
        public bool IsBypassAutoRedirect { get; set; }
        public bool SendUserNameToIdP { get; set; }
        public bool HasActiveSSOProvider { get; set; }
        public bool ResetPasswordEnabled { get; set; }
        public bool IsLaunchingFlow { get; set; }

        public async Task SynchronizeAppData()
        {
            _isScoreCustomColoringSync = false;

            // The two runs are awaited one after the other, so the location sync finishes before
            // the support group sync starts.
            await Task.Run(async () =>
            {
                await LocationService.SynchronizeAll();
            });

            await Task.Run(async () =>
            {
                await SupportGroupService.SynchronizeAll(false);
            });
        }

        public async Task<CustomColoring> SynchronizeScoreCustomColoringConfig()
        {
            // The stored value is written even when the API returns null, but the caller then gets
            // a default CustomColoring instead of null.
            var customColoring = await CallApiAsync(() => ApiService.GetScoreCustomColoringConfig(), useOfflineRepo: true);
            await UserKeyValueService.Insert("CUSTOM_FORM_COLORING", customColoring);
            _isScoreCustomColoringSync = true;
            return customColoring ?? DefaultScoreCustomColoringConfig();
        }

        public async Task<CustomColoring> GetScoreCustomColoringConfig()
        {
            // The first call, and the first call after SynchronizeAppData, fetches from the API;
            // later calls read the stored copy.
            if (!_isScoreCustomColoringSync)
            {
                return await SynchronizeScoreCustomColoringConfig();
            }

            // Falls back to the default when nothing was stored under the key.
            return await UserKeyValueService.Get<CustomColoring>("CUSTOM_FORM_COLORING") ??
                   DefaultScoreCustomColoringConfig();
        }

        /// <inheritdoc />
        public async Task<Stream> GetFileStream(string fileUrl, CancellationToken cancellationToken = default)
        {
            return await CallApiAsync(async () => await ApiService.GetFileStream(fileUrl, cancellationToken),
                useOfflineRepo: true);
        }

        /// <inheritdoc />
        public async Task<TranslationResourcesDto> GetTranslationResources(string local)
        {
            return await CallApiAsync(async () => await ApiService.GetTranslationResources(local));
        }

        public async Task<bool> WriteLog(LogLevel logLevel, string message, Exception exception = null)
        {
            // Logs are only sent for an authenticated account; otherwise this returns false and no
            // request is made.
            if (!Locator.Current.GetService<IAccountService>().IsAuthenticated()) return false;
            return await CallApiAsync(async () => await ApiService.WriteLog(logLevel, message, exception));
        }

        /// <summary>
        /// Gets default score custom coloring config
        /// </summary>
        private CustomColoring DefaultScoreCustomColoringConfig()
        {
            // A CustomColoring with the property values its constructor leaves.
            return new CustomColoring();
        }

        public async Task SaveParams()
        {
            // Each flag is stored under the key that LoadParams checks, and all four are saved in
            // one SavePropertiesAsync call.
            Application.Current.Properties[IsAutoRedirectEnabledKey] = IsAutoRedirectEnabled;
            Application.Current.Properties[SendUserNameToIdPKey] = SendUserNameToIdP;
            Application.Current.Properties[HasActiveSsoProviderKey] = HasActiveSSOProvider;
            Application.Current.Properties[ResetPasswordEnabledKey] = ResetPasswordEnabled;
            await Application.Current.SavePropertiesAsync();
        }

        public async Task LoadParams()
        {
            try
            {
                if (Application.Current.Properties.ContainsKey(DomainKey))
                {
                    // Routing the stored domain through SetDomainUrl cleans it again, sends it to
                    // the API service and saves it again.
                    await SetDomainUrl((string)Application.Current.Properties[DomainKey]);
                }
                
                if (Application.Current.Properties.ContainsKey(IsAutoRedirectEnabledKey))
                {
                    // The (bool) cast throws if the stored value is not a bool; the catch below
                    // then ends loading, so any flags after it keep their current values.
                    IsAutoRedirectEnabled = (bool)Application.Current.Properties[IsAutoRedirectEnabledKey];
                }

                if (Application.Current.Properties.ContainsKey(SendUserNameToIdPKey))
                {
                    SendUserNameToIdP = (bool)Application.Current.Properties[SendUserNameToIdPKey];
                }

                if (Application.Current.Properties.ContainsKey(HasActiveSsoProviderKey))
                {
                    HasActiveSSOProvider = (bool)Application.Current.Properties[HasActiveSsoProviderKey];
                }

                if (Application.Current.Properties.ContainsKey(ResetPasswordEnabledKey))
                {
                    ResetPasswordEnabled = (bool)Application.Current.Properties[ResetPasswordEnabledKey];
                }
            }
            catch(Exception exception)
            {
                // The error is passed to TrackError and not rethrown, so LoadParams completes even
                // when a stored value cannot be read.
                exception.TrackError();
            }
        }
    }
}
