/*
 * Loads and keeps the signed-in user's profile and per-user settings, syncing the profile from the
 * API into local storage and rebuilding state that depends on the user. LoadUser drives the main
 * path. First LoadUserProfile fetches the current profile through SynchronizeAsync, reconfigures
 * the user's private realm, refreshes icon, culture and location caches, and stores the merged
 * record. Then LoadUserSettings fills the shared Settings object, resets other services' display
 * options and starts app data synchronization. Profile and Settings are the shared state read by
 * the session, language, permission and alert helpers. Most other public methods hand an API call
 * to CallApiAsync or a data call to RunAsync or UpdateDataAsync.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Microsoft.AppCenter;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Providers;
using ZennoVex.Providers.File;
using ZennoVex.Resources;
using ZennoVex.Services.Api.Core;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.App;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.Api.Models.MobileData;
using ZennoVex.Services.Api.Services.UserProfiles;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Models.UserProfile;
using ZennoVex.Services.App.Services.Account;
using ZennoVex.Services.App.Services.App;
using ZennoVex.Services.App.Services.Calendar;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.Dashboards;
using ZennoVex.Services.App.Services.DeferredActions;
using ZennoVex.Services.App.Services.News;
using ZennoVex.Services.App.Services.QuickWalks;
using ZennoVex.Services.App.Services.Settings;
using ZennoVex.Services.App.Services.StoreVisits;
using ZennoVex.Services.App.Services.TaskViews;
using ZennoVex.Services.App.Services.Tasks.TaskLists;
using ZennoVex.Services.App.Services.Tickets;
using ZennoVex.Services.App.Subscriptions;
using ZennoVex.Services.Data.Core;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.UserProfiles;
using ZennoVex.Services.Data.Services;
using ZennoVex.Services.Data.Services.UserProfiles;
using ZennoVex.Services.Utilities.Multilingual;
using ZennoVex.Services.Utilities.Permissions;
using Xamarin.Forms;
using ToastNotifier = ZennoVex.Providers.ToastNotifier;

namespace ZennoVex.Services.App.Services.UserProfiles
{
    /// <summary>
    /// The base class's ApiService and DataService are recast below to the user-profile interfaces.
    /// Every other service property resolves through Splat's Locator on each access rather than
    /// being held in a field.
    /// </summary>
    internal class UserProfileService : SynchronizationService<UserProfile, UserProfileData>, IUserProfileService
    {
        /// <summary>
        /// Fallback culture used when the profile has no ISO code and when a code can't be parsed
        /// into a CultureInfo. GetUserIsoCode and GetDefaultUserIsoCode also return it.
        /// </summary>
        private const string DefaultLanguageIso = "en-US";

        /// <summary>
        /// Set by Init from local storage and replaced by LoadUserProfile when the API returns a
        /// profile. SetUserIcon, CheckProfileLocation, IsQTShouldBeAssignedToRole and
        /// ShowSingleAlertForUser read it directly, so they need a loaded profile.
        /// </summary>
        public UserProfile Profile { get; private set; }

        /// <summary>
        /// One instance for the service's lifetime. Each LoadUserSettings run overwrites its
        /// UserSettings, StartSettings and Priorities, and its NotificationsSettings when
        /// notifications are returned.
        /// </summary>
        public AppSettings Settings { get; } = new AppSettings();

        /// <summary>
        /// The cast holds because the constructor passes an IUserProfileApiService to the base. The
        /// same applies to the data service below.
        /// </summary>
        protected IUserProfileApiService ApiService => (IUserProfileApiService)base.ApiService;

        protected IUserProfileDataService DataService => (IUserProfileDataService)base.DataService;

        /// <summary>
        /// Resolved anew at every access, so these return whatever the Locator holds at call time.
        /// </summary>
        protected IAppService AppService => Locator.Current.GetService<IAppService>();

        protected IAccountService AccountService => Locator.Current.GetService<IAccountService>();

        protected IUserKeyValueService UserKeyValueService => Locator.Current.GetService<IUserKeyValueService>();

        protected IStoreVisitService StoreVisitService => Locator.Current.GetService<IStoreVisitService>();

        protected IQuickWalkService QuickWalkService => Locator.Current.GetService<IQuickWalkService>();

        protected ITaskListService TaskListService => Locator.Current.GetService<ITaskListService>();

        protected ITaskViewService TaskViewService => Locator.Current.GetService<ITaskViewService>();

        protected ICalendarService CalendarService => Locator.Current.GetService<ICalendarService>();

        protected IDashboardService DashboardService => Locator.Current.GetService<IDashboardService>();

        protected IUserService UserService => Locator.Current.GetService<IUserService>();

        protected IMultilingualService MultilingualService => Locator.Current.GetService<IMultilingualService>();

        protected IPermissionService PermissionService => Locator.Current.GetService<IPermissionService>();

        protected IRoleService RoleService => Locator.Current.GetService<IRoleService>();

        protected ILocationService LocationService => Locator.Current.GetService<ILocationService>();

        internal UserProfileService(IUserProfileDataService dataService, IUserProfileApiService apiService)
            : base(dataService, apiService)
        {
        }

        /// <summary>
        /// The profile is loaded first because LoadUserSettings initializes the key-value store
        /// with Profile.Id. The method returns false when the API gave no profile with an Id, or
        /// when required settings failed to load.
        /// </summary>
        public async Task<bool> LoadUser()
        {
            await LoadUserProfile();
                
            if (Profile?.Id == null)
            {
                return false;
            }

            if (!await LoadUserSettings())
            {
                return false;
            }

            return true;
        }

        public async Task ReloadUser()
        {
            // The token refresh is awaited before the profile is fetched again. Settings are not
            // reloaded here, unlike in LoadUser.
            await AccountService.RefreshToken().ConfigureAwait(true);
            await LoadUserProfile();
        }

        public async Task Init()
        {
            // Restores the last active profile from local storage. Settings are left untouched.
            Profile = await DataService.GetLastActiveUserProfile();
        }

        public async Task<Stream> LoadUserIcon(string id)
        {
            // SetUserIcon treats a null stream from this wrapper as no icon.
            return await CallApiAsync(async () => await ApiService.GetUserIconStream(id));
        }

        public async Task<string> UploadUserIcon(byte[] fileArray)
        {
            // The icon is re-downloaded and cached only when the upload returned a non-blank file
            // name. That name is returned as is.
            var fileName = await CallApiAsync(async () => await ApiService.UploadUserIcon(fileArray), null, true);
            if (!string.IsNullOrWhiteSpace(fileName))
            {
                await SetUserIcon();
            }

            return fileName;
        }

        /// <summary>
        /// Looks the id up in the Languages list that LoadUserProfile fills. It returns null for a
        /// null or empty id, a missing profile or list, or no match. Errors from the lookup are
        /// tracked, not thrown.
        /// </summary>
        public Language GetLanguage(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }

            Language item = null;
            try
            {
                item = Profile?.Languages?.FirstOrDefault(x => x.Id == id);
            }
            catch (Exception e)
            {
                e.TrackError();
            }

            return item;
        }

        public void StartHandleSession()
        {
            // Session handling lives on Settings.Session. These calls forward to it and do nothing
            // when it is null.
            Settings?.Session?.StartHandle();
        }

        public void StopHandleSession()
        {
            Settings?.Session?.StopHandle();
        }

        public bool IsSessionExpired(bool isForegroundSessionChecking = true, bool ignoreHandling = false)
        {
            // A missing session counts as expired.
            return Settings?.Session?.IsExpired(isForegroundSessionChecking, ignoreHandling) ?? true;
        }

        public async Task<IList<UserProfile>> GetAll()
        {
            // при обновлении кеша мы обращаемя к БД а не к Кешу
            await DeleteImpersonatedUsers();
            // The cast to the generic IDataService selects its GetAll. Impersonated users are
            // deleted through DeleteImpersonatedUsers before the read.
            return await RunAsync(async () => await ((IDataService<UserProfile, UserProfileData>)DataService).GetAll());
        }

        public async Task Delete(UserProfile user)
        {
            // Both Delete and Insert pass the data-service method as a delegate to
            // UpdateDataAsync.
            await UpdateDataAsync(DataService.Delete, user);
        }

        public async Task Insert(UserProfile user)
        {
            await UpdateDataAsync(DataService.Insert, user);
        }

        public async Task DeleteImpersonatedUsers()
        {
            await RunAsync(async () => await DataService.DeleteImpersonatedUsers());
        }

        public async Task<bool> CheckCurrentPassword(string currentPassword)
        {
            var response = await CallApiAsync(async () => await ApiService.CheckCurrentPassword(currentPassword), null, true);
            // A null response counts as a failed check.
            return response?.Success ?? false;
        }
        public async Task<bool> SetupNewPassword(string newPassword)
        {
            return await CallApiAsync(async () => await ApiService.PutNewPassword(newPassword), null, true);
        }

        /// <summary>
        /// SynchronizeAsync fetches the current user through GetCurrent and hands it to the
        /// callback; the callback's return value is the stored record. A null profile skips
        /// everything and yields null. A failure in the main block opens the fatal error page but
        /// still falls through to the final insert.
        /// </summary>
        private async Task LoadUserProfile()
        {
            await SynchronizeAsync(
                    async () => await ApiService.GetCurrent(),
                    async userProfile =>
                    {
                        if (userProfile != null)
                        {
                            try
                            {
                                // Profile is assigned first because every helper called below
                                // reads Profile rather than the parameter.
                                Profile = userProfile;

                                if (string.IsNullOrEmpty(Profile.FullName))
                                {
                                    // For example, a profile with an empty FullName and Name
                                    // "user1" ends up with FullName "user1".
                                    Profile.FullName = Profile.Name;
                                }

                                try
                                {
                                    // The previous user's realm is disposed before a new one is
                                    // configured under the domain URL concatenated with the
                                    // profile id. A failure here is tracked and loading continues.
                                    await RealmHelper.Instance.DisposeUserRealm();
                                    await RealmHelper.Instance.ConfigureUserPrivateRealm(AppService.DomainUrl + Profile.Id, Profile.Id);
                                }
                                catch (Exception e)
                                {
                                    e.TrackError();
                                }

                                if (Profile.LoginLocation != null)
                                {
                                    // The login location is invalidated by its id so the
                                    // store-visit service drops the entry it holds for it.
                                    await StoreVisitService.InvalidateLoginLocation(Profile.LoginLocation.Id);
                                }

                                // переписываем
                                await UserService.Insert(Profile);

                                await SetUserIcon();
                                // The raw ISO code is passed on; SetLocale replaces null or empty
                                // with the default.
                                await SetLocale(Profile?.Language?.IsoCode);
                                // This runs before the merged record is written below, so it
                                // compares against the profile stored by the previous load.
                                await CheckProfileLocation();

                                // Languages come from a separate API call, not from GetCurrent.
                                userProfile.Languages = await GetUserLanguages();
                                var oldUserProfile = await DataService.GetByUserId(userProfile.Id);
                                // An existing record's impersonation flag is kept. A user seen for
                                // the first time takes the flag from whether the account is in
                                // impersonate mode now. The old record must be read here, before
                                // DeleteByUserId removes it.
                                userProfile.IsImpersonatedOnly = oldUserProfile?.IsImpersonatedOnly ?? AccountService.IsImpersonateMode;

                                //Устанавливаем анализ пользователя
                                AppCenter.SetUserId(userProfile.FullName + " (" + userProfile.Id + ")");

                                // после входа пользователя, нам не нужны его временные данные
                                await DataService.DeleteByUserId(userProfile.Id);
                            }
                            catch (Exception e)
                            {
                                // The error page is opened, but the profile is still inserted
                                // below.
                                await Coordinator.Instance.OpenFatalErrorPage(AppStrings.Error, "User profile can't be loaded.", e);
                            }

                            // This runs even after a caught failure, storing the profile with
                            // whatever fields were set before the failure.
                            return await DataService.Insert(userProfile);
                        }

                        return null;
                    },
                    null,
                    nameof(LoadUserProfile),
                    false);
        }

        /// <summary>
        /// Saves the icon under the profile's recorded file name, or "&lt;id&gt;.jpg" when none is
        /// recorded; for example, id 42 with no name gives 42.jpg. Download and save run through
        /// Task.Run, and only the bare file name of the saved path is kept on the profile.
        /// </summary>
        private async Task SetUserIcon()
        {
            var fileName = Profile.UserIconFileName;
            if (Profile.UserIconFileName == null)
            {
                fileName = Profile.Id + ".jpg";
            }

            var cachedFileName = await Task.Run(
                async () =>
                {
                    var stream = await LoadUserIcon(Profile.Id);
                    if (stream != null)
                    {
                        // The stream is captured by the ImageSource factory, and the saved path
                        // returned by the file provider becomes the cached name.
                        return await Locator.Current.GetService<IFileProvider>().SaveFile(fileName, ImageSource.FromStream(() => stream));
                    }

                    return null;
                });
            if (cachedFileName != null)
            {
                Profile.UserIconFileName = Path.GetFileName(cachedFileName);
            }
        }

        /// <summary>
        /// Sets the process-wide default culture from the ISO code, loads localized strings, and
        /// invalidates cached records that hold localized fields. Any error is tracked and
        /// swallowed.
        /// </summary>
        private async Task SetLocale(string localeSuffix)
        {
            if (string.IsNullOrEmpty(localeSuffix))
            {
                localeSuffix = DefaultLanguageIso;
            }

            try
            {
                CultureInfo ci;

                // try/catch needed to parse valid IsoCodes which aren't part of the .NET system library (e.g. "en-US-x-va")
                try
                {
                    var suffixRemoveAdditionInfo = localeSuffix;
                    // Only the first five characters are parsed, so "en-US-x-va" becomes "en-US".
                    // A shorter code such as "fr" is parsed unchanged.
                    if (suffixRemoveAdditionInfo.Length > 5)
                    {
                        // string.Remove() has an overload to remove all chars starting from a certain char
                        suffixRemoveAdditionInfo = suffixRemoveAdditionInfo.Remove(5);
                    }

                    ci = new CultureInfo(suffixRemoveAdditionInfo);
                }
                catch
                {
                    // An unparsable code leaves ci null, and the next step replaces it with en-US.
                    ci = null;
                }

                // check whether ci is valid culture
                if (ci == null)
                {
                    ci = new CultureInfo(DefaultLanguageIso);
                }

                // These defaults apply to threads that haven't set their own culture. The full,
                // untruncated code still goes to the string loader and to the invalidations below.
                CultureInfo.DefaultThreadCurrentCulture = ci;
                CultureInfo.DefaultThreadCurrentUICulture = ci;
                await MultilingualService.InitLocaleStringsAsync(localeSuffix);

                //Сбрасываем записи с локализованными полями
                await StoreVisitService.InvalidateLocale(localeSuffix);
                await RoleService.InvalidateLocale(localeSuffix);
                await LocationService.InvalidateLocale(localeSuffix);
            }
            catch (Exception e)
            {
                e.TrackError();
            }
        }

        /// <summary>
        /// Compares the stored profile's primary location id and sorted additional location ids
        /// with the fresh Profile, and clears the location service on any difference. With no
        /// stored record nothing is cleared. For example, stored [B, A] and new [A, B] sort equal
        /// and keep the cache, while [A] against [A, B] clears it.
        /// </summary>
        private async Task CheckProfileLocation()
        {
            var userFromDb = await DataService.GetByUserId(Profile.Id);
            if (userFromDb == null)
            {
                return;
            }

            var oldLocations = userFromDb.AdditionalLocations?.Select(x => x.Id)?.OrderBy(x => x);
            var newLocations = Profile.AdditionalLocations?.Select(x => x.Id)?.OrderBy(x => x);
            // The two one-side-null checks come before SequenceEqual, so SequenceEqual is reached
            // only when both sequences exist.
            if (userFromDb.PrimaryLocation?.Id != Profile.PrimaryLocation?.Id ||
                (oldLocations == null && newLocations != null) ||
                (oldLocations != null && newLocations == null) ||
                (oldLocations != null && !oldLocations.SequenceEqual(newLocations)))
            {
                await Locator.Current.GetService<ILocationService>().Clear();
            }
        }
        /// <summary>
        /// Returns false if user settings or start settings come back null, or if anything else
        /// throws, after opening the fatal error page. Priorities may be null without failing. The
        /// key-value store is initialized for the user first. Temp org settings patch UserSettings
        /// before the Coordinator reads them. App data sync and the deferred-action queue start
        /// only after the resets.
        /// </summary>
        private async Task<bool> LoadUserSettings()
        {
            try
            {
                await UserKeyValueService.Initialize(Profile.Id);

                var settings = Settings;
                settings.UserSettings =
                    await CallApiAsync(
                        async () => await ApiService.GetSettingsAsync(),
                        ApiStateErrorHandler);
                if (Settings.UserSettings == null)
                {
                    return false;
                }

                await LoadTempOrgSettings();
                // The Coordinator receives the settings' id only while the flag is on; otherwise
                // it receives null.
                Coordinator.Instance.UpdateRaygunState(Settings.UserSettings.IsRaygunOn ? Settings.UserSettings.RaygunId : null);

                settings = Settings;
                settings.StartSettings =
                    await CallApiAsync(
                        async () => await ApiService.GetStartSettingsAsync(),
                        ApiStateErrorHandler);
                if (Settings.StartSettings == null)
                {
                    return false;
                }

                settings = Settings;
                settings.Priorities = await CallApiAsync(
                        () => ApiService.GetPriorities(),
                        ApiStateErrorHandler,
                        true);

                // Resets in other services are wrapped separately, so a failure there is tracked
                // without aborting the settings load.
                try
                {
                    // после смена пользователя, нам необходимо очистить настройки
                    await StoreVisitService.ResetDisplayOptions();
                    await StoreVisitService.ResetDisplayOptionsForAllSv();
                    await QuickWalkService.ResetDisplayOptions();
                    await TaskListService.ResetAdvancedTaskListDisplayOptions();
                    await TaskListService.ResetQuickTaskListDisplayOptions();
                    await TaskListService.ResetReccuringTaskListDisplayOptions();
                    await TaskViewService.ClearOptions();
                    await CalendarService.ClearOptions();
                    await Locator.Current.GetService<IDashboardService>().ClearOptions();
                    await DashboardService.ClearOptions();
                    Locator.Current.GetService<ITicketService>().ClearFilterOptions();
                    await Locator.Current.GetService<INewsService>().ClearFilterOptions();
                }
                catch (Exception e)
                {
                    e.TrackError();
                }

                // настраиваем синхронизацию приложения
                await Locator.Current.GetService<IAppService>().SynchronizeAppData();

                // ProcessActionsQueue is not awaited. It is called once the app data
                // synchronization call has returned.
                Locator.Current.GetService<IDeferredActionService>().ProcessActionsQueue();

                return true;
            }
            catch (Exception e)
            {
                await Coordinator.Instance.OpenFatalErrorPage(AppStrings.Error, "User settings can't be loaded.", e);
                return false;
            }
        }

        /// <summary>
        /// Handler passed to CallApiAsync. A null or successful state returns true; any other state
        /// returns false. Transport, unknown-server and unavailable errors show a
        /// service-unavailable toast, and BadRequest shows the username-or-password message. Other
        /// errors return false without a toast.
        /// </summary>
        private bool ApiStateErrorHandler(object sender, ApiState state)
        {
            if (state == null || state.Success)
            {
                return true;
            }

            switch (state.ApiErrorInfo.ApiError)
            {
                case ApiError.TransportError:
                case ApiError.UnknownServerError:
                case ApiError.ServiceUnavailable:
                    AppStrings.ServiceTemporarilyUnavailable.ToToast(ToastNotifier.ToastType.Info);
                    break;
                case ApiError.BadRequest:
                    AppStrings.UsernameOrPasswordDoNotMatch.ToToast(ToastNotifier.ToastType.Info);
                    break;
            }

            return false;
        }

        private async Task LoadTempOrgSettings()
        {
            // When this call yields nothing, the flag is forced off, overriding the value just
            // read from GetSettingsAsync.
            var temOrgSet = await CallApiAsync(async () => await ApiService.GetTempOrgSettingsAsync(), null, false);
            if (temOrgSet != null)
            {
                Settings.UserSettings.IsRaygunOn = temOrgSet.Raygun;
            }
            else
            {
                Settings.UserSettings.IsRaygunOn = false;
            }

            var notifications = await CallApiAsync(async () => await ApiService.GetNotificationsAsync(), null, false);
            // A null result keeps the previous NotificationsSettings.
            if (notifications != null)
            {
                Settings.NotificationsSettings = notifications;
            }
        }

        public async Task<ForgotPasswordDto> CheckForgotPasswordPossibility(string userName)
        {
            // The third CallApiAsync argument is false here and in LoadTempOrgSettings, but true
            // in the location, language, time zone and password calls.
            return await CallApiAsync(async () => await ApiService.CheckForgotPasswordPossibility(userName), null, false);
        }

        public async Task<IList<Location>> GetUserLocations()
        {
            return await CallApiAsync(
                       async () => await ApiService.GetUserLocations(),
                       null,
                       true);
        }

        public async Task<IList<Language>> GetUserLanguages()
        {
            return await CallApiAsync(
                       async () => await ApiService.GetUserLanguages(),
                       null,
                       true);
        }

        public async Task<IList<UserTimeZone>> GetUserTimeZones()
        {
            return await CallApiAsync(
                       async () => await ApiService.GetUserTimeZones(),
                       null,
                       true);
        }

        public async Task<bool> UpdateLocationForLoginUser(string id)
        {
            return await CallApiAsync(async () => await ApiService.UpdateLocationForLoginUser(id), null, true);
        }

        public async Task<bool> UpdateLanguageForLoginUser(string id)
        {
            return await CallApiAsync(async () => await ApiService.UpdateLanguageForLoginUser(id), null, true);
        }

        public async Task<bool> UpdateTimezoneForLoginUser(string id)
        {
            return await CallApiAsync(async () => await ApiService.UpdateTimezoneForLoginUser(id), null, true);
        }

        public bool IsQTShouldBeAssignedToRole()
        {
            // With quick tasks assigned to RoleLocation, the user needs all of UT800, P801 and
            // P803. Otherwise the result is true unless the user holds both UT810 and P811.
            // Profile.Organization.GlobalSettings must be loaded.
            if (Profile.Organization.GlobalSettings.QuickTaskAssignedTo == QuickTaskAsignedToOptions.RoleLocation)
            {
                return PermissionService.HasUT800Permission() && PermissionService.HasP801Permission() && PermissionService.HasP803Permission();
            }

            return !PermissionService.HasUT810Permission() || !PermissionService.HasP811Permission();
        }

        public string GetUserIsoCode()
        {
            // Falls back to en-US when there is no profile, no language or no code.
            return Profile?.Language?.IsoCode ?? DefaultLanguageIso;
        }

        public string GetDefaultUserIsoCode()
        {
            return DefaultLanguageIso;
        }

        /// <summary>
        /// Shows the alert once per option, domain and user. The flag stored in
        /// Application.Current.Properties under the concatenated key counts as on when absent. For
        /// example, option "News", domain "d" and user "7" use the key "Newsd7".
        /// </summary>
        public async Task ShowSingleAlertForUser(string optionName, string message, string title)
        {
            var userId = Profile.Id;
            var domain = Locator.Current.GetService<IAppService>().DomainUrl;

            var optionIsTurnedOn = true;

            if (Application.Current.Properties.ContainsKey(optionName + domain + userId))
            {
                optionIsTurnedOn = (bool)Application.Current.Properties[optionName + domain + userId];
            }

            // запрет на повторное извещение;
            if (!optionIsTurnedOn)
            {
                return;
            }

            // The flag is written only after this alert is dismissed.
            await UserDialogs.Instance.AlertAsync(message, title, AppStrings.OK);

            // присвоем значение об просмотре булетена для дальнейших запусков приложения;
            await Task.Run(
                async () =>
                    {
                        // Storing false under the key blocks later alerts for the same option,
                        // domain and user. The properties are saved so the flag lasts across app
                        // launches.
                        Application.Current.Properties[optionName + domain + userId] = false;
                        await Application.Current.SavePropertiesAsync();
                    });
        }
    }
}
