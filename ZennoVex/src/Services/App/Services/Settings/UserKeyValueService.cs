/*
 * Layers a per-user settings store on the app store. On first initialization it moves the user's
 * app-level entries into this store and then marks the migration done. Every initialization then
 * runs the database-version and API-version resets.
 */
using System;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.Settings;
using ZennoVex.Services.App.Services.Account;
using ZennoVex.Services.App.Services.Settings;
using ZennoVex.Services.Data.Models.Settings;
using ZennoVex.Services.Data.Services.Settings;
using ZennoVex.Extensions;
using Splat;

namespace ZennoVex.Services.App.Services.Settings
{
    /// <summary>
    /// User specific key-value-store.
    /// DataService used in this service is AppSettingsDataService
    /// </summary>
    internal class UserKeyValueService : AppKeyValueService, IUserKeyValueService
    {
        private const int CommonDbVersionforApp15 = 5;

        /// <summary>
        /// Registered in the constructor so STORE_VISIT_DATA_LAST_UPDATE_DATE is cleared once the
        /// web app version reaches it.
        /// </summary>
        private const string BreakingSvRulesChangesWebApiVersion = "2.4.5.6";

        // PROPERTIES

        protected IAppKeyValueService AppKeyValueService => Locator.Current.GetService<IAppKeyValueService>();

        /// <summary>
        /// Resolved through Splat's locator on each access, not held in a field.
        /// </summary>
        protected IAccountService AccountService => Locator.Current.GetService<IAccountService>();

        // CONSTRUCTORS

        internal UserKeyValueService(IAppSettingsDataService dataService)
			: base(dataService)
        {
            SettingsResetByApiVersionMap.Put(BreakingSvRulesChangesWebApiVersion, new System.Collections.Generic.List<string>() { 
                "STORE_VISIT_DATA_LAST_UPDATE_DATE"
            });
        }

        // INITIALIZERS

        public async Task Initialize(string userId)
        {
            // A missing flag reads as false, so the migration runs only until the flag is written.
            var isInitialized = await this.Get<bool>("USER_SETTINGS_INITIALIZED");
            if (isInitialized == false)
            {
                var appSettings = await this.AppKeyValueService.GetAll(userId);
                foreach (var setting in appSettings)
                {
                    // The user id is stripped from the key, e.g. "userA.theme" with user "userA"
                    // becomes ".theme"; this insert goes straight to the data service.
                    await DataService.Insert(new KeyValue { ParamValue = setting.ParamValue, Id = setting.Id.Replace(userId, "") });
                    // Each entry is removed from the app store only after its copy has been
                    // inserted here.
                    await this.AppKeyValueService.Delete(setting.Id);
                }

                await this.Insert("USER_SETTINGS_INITIALIZED", true);
            }

            // These resets run on every Initialize, after any migration; their markers keep each
            // key from being deleted twice.
            await this.InvalidateSettingsForDbVersion(SettingsResetByDbVersionMap, 40);
            await this.InvalidateSettingsForApiVersion(SettingsResetByApiVersionMap, AccountService.WebAppVersion);
        }
    }
}
