/*
 * Persists settings as key/value entries whose values are serialized text, reading them back with
 * deserialization and falling back to parsing. Each read and write is passed through the base
 * class's RunAsync or UpdateDataAsync. Deletes and full clears report their change through the
 * base as well. Two reset routines use version-keyed maps of setting keys to delete each listed
 * key once, recording a boolean marker entry so a later run skips keys already reset.
 */
using System;
using System.Threading.Tasks;
using ZennoVex.Extensions;
using ZennoVex.Services.App.Models.Settings;
using ZennoVex.Services.App.Services.Account;
using ZennoVex.Services.App.Services.Settings;
using ZennoVex.Services.Data.Models.Settings;
using ZennoVex.Services.Data.Services.Settings;

namespace ZennoVex.Services.App.Services.Settings
{
    /// <summary>
    /// Application specific key-value-store working by key (usually seti of keys from ISettings interface).
    /// </summary>
    internal class AppKeyValueService
        : SynchronizationService<KeyValue, AppSettingsData>,
          IAppKeyValueService
    {
        // DATA

        /// <summary>
        /// Data service used for persistent storage.
        /// </summary> 
        /// <value>The data service.</value>
        protected new IAppSettingsDataService DataService
        {
            // Narrows the base data service to IAppSettingsDataService so its Get, GetAll, Insert,
            // Delete and DeleteAll can be called.
            get => (IAppSettingsDataService)base.DataService;
        }

        // INTERNAL STRUCTURE

        protected System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<string>> SettingsResetByDbVersionMap = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<string>>();
        
        /// <summary>
        /// Maps a version string to setting keys that InvalidateSettingsForApiVersion deletes once
        /// the current API version reaches that version.
        /// </summary>
        protected System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> SettingsResetByApiVersionMap = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>();

        // CONSTRUCTORS

        internal AppKeyValueService(IAppSettingsDataService dataService)
            : base(dataService)
        {
            // Applies the one-time reset for database version 40 using the keys in
            // SettingsResetByDbVersionMap.
            this.InvalidateSettingsForDbVersion(SettingsResetByDbVersionMap, 40);
        }


        // ACCESSORS

        /// <summary>
        /// Get value of the key asynchronously.
        /// </summary>
        /// <returns>Value of the key.</returns>
        /// <param name="paramName">Key.</param>
        public async Task<T> Get<T>(string paramName)
        {
            // A missing entry yields default(T), so Get<bool> returns false for a key never
            // written; the reset and initialization checks rely on this.
            return await this.RunAsync(async () => {
                var entry = await DataService.Get(paramName);

                if (entry != null)
                {
                    try
                    {
                        return entry.ParamValue.Deserialize<T>();
                    } catch (Exception)
                    {
                        // When deserialization throws, the raw stored text is parsed as T instead.
                        return entry.ParamValue.TryParse<T>();
                    }   
                }
                return default(T);
            });
        }

        /// <summary>
        /// Same lookup as Get, but a missing key gives a fresh new T() rather than default(T); that
        /// new instance is not stored.
        /// </summary>
        public async Task<T> GetOrCreate<T>(string paramName) where T : new()
        {
            return await this.RunAsync(async () => {
                var entry = await DataService.Get(paramName);

                if (entry != null)
                {
                    try
                    {
                        return entry.ParamValue.Deserialize<T>();
                    }
                    catch (Exception)
                    {
                        return entry.ParamValue.TryParse<T>();
                    }
                }

                return new T();
            });
        }
        /// <summary>
        /// Gets all key-value pairs asynchronously.
        /// </summary>
        /// <returns>Async task.</returns>
        public async Task<System.Collections.Generic.IList<KeyValue>> GetAll(string userId)
        {
            // Returns every entry the data service holds for the given user id.
            return await this.RunAsync(async () => await DataService.GetAll(userId));
        }

        // MUTATORS

        /// <summary>
        /// Insert new value by key asynchronously or update it if key already exists.
        /// </summary>
        /// <returns>Async task.</returns>
        /// <param name="paramName">Key.</param>
        public async Task Insert<T>(string paramName, T paramValue)
        {
            // The key becomes the entry Id and the value is stored in serialized form, which Get
            // later deserializes.
            KeyValue settingValue = new KeyValue { Id = paramName, ParamValue = paramValue.Serialize() };
            await this.UpdateDataAsync(DataService.Insert, settingValue);
        }

        /// <summary>
        /// Clears all stored key-value pairs asynchronously.
        /// </summary>
        /// <returns>Async task.</returns>
        public async Task DeleteAll()
        {
            await this.RunAsync(async () =>
            {
                var dataSetId = await DataService.DeleteAll();
                // DeleteAll returns a data set id, which is passed on so the base class can signal
                // that the data changed.
                await OnDataChanged(dataSetId);
            });
        }

        /// <summary>
        /// Remove key-value pair by key asynchronously.
        /// </summary>
        /// <returns>Async task.</returns>
        /// <param name="paramName">Key.</param>
        public async Task Delete(string paramName)
        {
            await this.UpdateDataAsync(DataService.Delete, paramName);
        }


        /// <summary>
        /// Example: dbVersion 40 and key "X" give the marker "40_X_USER_SETTINGS_RESETED"; while
        /// that marker reads false, "X" is deleted and then the marker is written as true. Because
        /// the delete comes first, a failing delete leaves no marker and the key is tried again on
        /// the next run.
        /// </summary>
        protected async Task InvalidateSettingsForDbVersion(System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<string>> settingsMap, int dbVersion)
        {
            // A version with no entry in the map gives null, and nothing is reset.
            var settingsForDBVersion = settingsMap.GetValueOrDefault(dbVersion);
            if (settingsForDBVersion != null)
            {
                foreach (var settingKey in settingsForDBVersion)
                {
                    var resetStateKey = $"{dbVersion}_{settingKey}_USER_SETTINGS_RESETED";
                    var settingsWasResetForThisDbVersion = await this.Get<bool>(resetStateKey);

                    if (settingsWasResetForThisDbVersion == false)
                    {
                        await this.Delete(settingKey);
                        await this.Insert(resetStateKey, true);
                    }
                }
            }
        }

        /// <summary>
        /// Collects every map version whose ToFloatVersionNumber value is not above that of the
        /// current apiVersion, then resets the keys listed under each. The marker is built from the
        /// current apiVersion, not the map version, so each distinct current version gets its own
        /// marker, and the listed keys are deleted once more for it.
        /// </summary>
        protected async Task InvalidateSettingsForApiVersion(System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> settingsMap, string apiVersion)
        {
            var intApiVersion = apiVersion.ToFloatVersionNumber();

            System.Collections.Generic.List<string> settingsMapVersions = new System.Collections.Generic.List<string>();
            foreach (var mapSettingsApiVersion in settingsMap.Keys)
            {
                if (mapSettingsApiVersion.ToFloatVersionNumber() <= intApiVersion)
                {
                    settingsMapVersions.Add(mapSettingsApiVersion);
                }
            }

            foreach (var mapSettingsApiVersion in settingsMapVersions)
            {
                var settingsForAPiVersion = settingsMap.GetValueOrDefault(mapSettingsApiVersion);
                if (settingsForAPiVersion != null)
                {
                    foreach (var settingKey in settingsForAPiVersion)
                    {
                        var resetStateKey = $"{apiVersion}_{settingKey}_USER_SETTINGS_RESETED_FOR_API";
                        var settingsWasResetForThisDbVersion = await this.Get<bool>(resetStateKey);

                        if (settingsWasResetForThisDbVersion == false)
                        {
                            await this.Delete(settingKey);
                            await this.Insert(resetStateKey, true);
                        }
                    }
                }
            }
        }
    }
}
