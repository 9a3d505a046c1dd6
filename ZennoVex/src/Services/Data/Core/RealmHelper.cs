/*
 * Builds, opens, clears and deletes three encrypted Realm databases: a shared one, a per-user one,
 * and a per-user store for deferred action states. A single lazily created instance holds one
 * configuration per database, and a null configuration means that database is not ready. Each
 * getter builds the configuration on first use through the matching Configure method, then opens
 * an instance through GetRealmInstanceAsync. If opening fails, that method deletes the file and
 * reopens it. Drop and Wipe delete files and reset configurations, so the next getter call
 * configures the database again.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Realms;
using Realms.Exceptions;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Services.App.Services.App;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.Services.Data.Core.Migration;
using ZennoVex.Services.Utilities.Debug;
using Xamarin.Forms;
using ZennoVex.Resources;
using Xamarin.Essentials;
using System.Linq;
using System.Text;

namespace ZennoVex.Services.Data.Core {
    /// <summary>
    /// Configuration fields are set and cleared without a lock, while the list of open instances is
    /// guarded by _dictionaryLocker.
    /// </summary>
    internal class RealmHelper {
        /// <summary>
        /// Used as the SchemaVersion. If it is not raised when the model changes, opening throws a
        /// mismatched-config error, and GetRealmInstanceAsync then deletes the file and its data.
        /// </summary>
        public const int CurrentCommonDbVersion = 40;
        public const int CurrentUserDbVersion = 40;

        private readonly IList<IMigrationStrategy> _migrationStrategies = new List<IMigrationStrategy>();

        /// <summary>
        /// Appended to the hashed file name and hashed again, so the shared database's key comes
        /// only from constants.
        /// </summary>
        private const string CommonDataEncryptionKey = "dummy_key";

        private const string CommonRealmName = "common";
        /// <summary>
        /// Prefixed to the user database name, so the deferred-states file hashes to a different
        /// name than the user file.
        /// </summary>
        private const string DeferredActionStatesRealmPattern = "deferred_action_states_";
        private const string RealmExtension = ".realm";

        /// <summary>
        /// Null until configured; the three Is...Available properties simply test these for null.
        /// </summary>
        private Realms.RealmConfiguration _commonDataRealmConfig;
        private Realms.RealmConfiguration _userDataRealmConfig;
        private Realms.RealmConfiguration _deferredStatesRealmConfig;

        protected IAppService AppService => Locator.Current.GetService<IAppService>();
        protected IUserProfileService UserProfileService => Locator.Current.GetService<IUserProfileService>();

        public bool IsCommonDataRealmAvailable => _commonDataRealmConfig != null;
        public bool IsUserDataRealmAvailable => _userDataRealmConfig != null;
        public bool IsDeferredStatesRealmAvailable => _deferredStatesRealmConfig != null;

        /// <summary>
        /// Lazy&lt;T&gt; in its default mode creates the instance once, even when several threads
        /// ask at the same time.
        /// </summary>
        private static readonly Lazy<RealmHelper> lazy = new Lazy<RealmHelper>(() => new RealmHelper());

        public static RealmHelper Instance => lazy.Value;

        /// <summary>
        /// Holds instances opened by GetRealmInstanceAsync so a failed open can dispose them before
        /// deleting a file; its finally block empties the list on every return.
        /// </summary>
        private IList<Realms.Realm> _realms = new List<Realms.Realm>();
        private object _dictionaryLocker = new object();

        private RealmHelper() {
            RegisterMigrationStrategies();
        }

        /// <summary>
        /// Returns null when configuration fails, because ConfigureCommonRealm reports errors on a
        /// fatal page instead of throwing.
        /// </summary>
        public async Task<Realms.Realm> GetCommonDataRealmInstanceAsync() {
            if (IsCommonDataRealmAvailable) {
                return
                    await GetRealmInstanceAsync(_commonDataRealmConfig);
            }
            DebugService.LogError("Realm not configured", "CommonDataRealmInstance");
            await ConfigureCommonRealm();
            if (IsCommonDataRealmAvailable) {
                return
                    await GetRealmInstanceAsync(_commonDataRealmConfig);
            }

            return null;
        }

        public async Task<Realms.Realm> GetUserDataRealmInstanceAsync() {
            if (IsUserDataRealmAvailable) {
                return
                    await GetRealmInstanceAsync(_userDataRealmConfig);
            }

            DebugService.LogError("Realm not configured", "UserDataRealmInstance");
            // The database name joins the domain URL and the profile id, and the profile id also
            // serves as the key. Any part that is null is dropped from the concatenation.
            await ConfigureUserRealm(AppService?.DomainUrl + UserProfileService?.Profile?.Id, UserProfileService?.Profile?.Id);
            if (IsUserDataRealmAvailable) {
                return
                    await GetRealmInstanceAsync(_userDataRealmConfig);
            }

            return null;
        }

        public async Task<Realms.Realm> GetDeferredStatesRealmInstanceAsync() {
            if (IsDeferredStatesRealmAvailable) {
                return
                    await GetRealmInstanceAsync(_deferredStatesRealmConfig);
            }

            DebugService.LogError("Realm not configured", "DeferredStatesRealmInstance");
            await ConfigureDeferredActionStatesRealm(AppService?.DomainUrl + UserProfileService?.Profile?.Id, UserProfileService?.Profile?.Id);
            if (IsDeferredStatesRealmAvailable) {
                return
                    await GetRealmInstanceAsync(_deferredStatesRealmConfig);
            }

            return null;
        }

        #region RealmControlling

        /// <summary>
        /// The configuration is assigned before the getter is called. Because of that, the getter
        /// sees it as available and does not call back into this method.
        /// </summary>
        public async Task ConfigureCommonRealm() {
            try {
                _commonDataRealmConfig = GetRealmConfiguration(CommonRealmName, CommonDataEncryptionKey, true, CurrentCommonDbVersion);
            } catch (Exception e) {
                await Coordinator.Instance.OpenFatalErrorPage(AppStrings.Error, "Configuration common database can't be finished.", e);
                return;
            }

            try {
                // A test open: the instance is refreshed and disposed at once, so any file or key
                // problem shows up here rather than at first real use.
                var realm = await GetCommonDataRealmInstanceAsync();
                await realm.RefreshAsync();
                realm.Dispose();
            } catch (Exception e) {
                await Coordinator.Instance.OpenFatalErrorPage(AppStrings.Error, "Common database can't be opened.", e);
            }
        }

        /// <summary>
        /// Opens the user database first, then the deferred-states database, with the same name and
        /// key.
        /// </summary>
        public async Task ConfigureUserPrivateRealm(string databaseName, string encryptionKey) {
            await ConfigureUserRealm(databaseName, encryptionKey);
            await ConfigureDeferredActionStatesRealm(databaseName, encryptionKey);
        }

        /// <summary>
        /// If the first open fails, the file is dropped, the configuration is rebuilt and one more
        /// open is tried. Only a second failure shows the fatal error page.
        /// </summary>
        private async Task ConfigureUserRealm(string databaseName, string encryptionKey) {
            try {
                _userDataRealmConfig = GetRealmConfiguration(databaseName, encryptionKey, false,
                    CurrentUserDbVersion);
            } catch (Exception e) {
                await Coordinator.Instance.OpenFatalErrorPage(AppStrings.Error, "Configuration user database can't be finished.", e);
                return;
            }

            try {
                var realm = await GetUserDataRealmInstanceAsync();
                await realm.RefreshAsync();
                realm.Dispose();
            } catch (Exception e) {
                e.TrackError("User realm can't be opened");
                await DropRealm(_userDataRealmConfig);
                // Cleared before the rebuild so a failure inside GetRealmConfiguration leaves the
                // realm marked unavailable.
                _userDataRealmConfig = null;

                try {
                    _userDataRealmConfig = GetRealmConfiguration(databaseName, encryptionKey, false,
                       CurrentUserDbVersion);

                    var realm = await GetUserDataRealmInstanceAsync();
                    await realm.RefreshAsync();
                    realm.Dispose();
                } catch (Exception ex) {
                    await Coordinator.Instance.OpenFatalErrorPage(AppStrings.Error, "User database can't be opened.", ex);
                    return;
                }
            }
        }

        /// <summary>
        /// Follows the same drop-and-retry steps as ConfigureUserRealm, with the prefixed file
        /// name.
        /// </summary>
        private async Task ConfigureDeferredActionStatesRealm(string databaseName, string encryptionKey) {
            try {
                _deferredStatesRealmConfig = GetRealmConfiguration(DeferredActionStatesRealmPattern + databaseName, encryptionKey, false,
                    CurrentUserDbVersion);
            } catch (Exception e) {
                await Coordinator.Instance.OpenFatalErrorPage(AppStrings.Error, "Configuration service database can't be finished.", e);
                return;
            }

            try {
                var realm = await GetDeferredStatesRealmInstanceAsync();
                await realm.RefreshAsync();
                realm.Dispose();
            } catch (Exception e) {
                e.TrackError("DeferredStates realm can't be opened");
                await DropRealm(_deferredStatesRealmConfig);
                _deferredStatesRealmConfig = null;

                try {
                    _deferredStatesRealmConfig = GetRealmConfiguration(DeferredActionStatesRealmPattern + databaseName, encryptionKey, false,
                        CurrentUserDbVersion);

                    var realm = await GetDeferredStatesRealmInstanceAsync();
                    await realm.RefreshAsync();
                    realm.Dispose();
                } catch (Exception ex) {
                    await Coordinator.Instance.OpenFatalErrorPage(AppStrings.Error, "Serivce database can't be opened.", ex);
                    return;

                }
            }
        }

        /// <summary>
        /// Opens and disposes one instance of each user database, then clears its configuration so
        /// later getter calls configure it again.
        /// </summary>
        public async Task DisposeUserRealm() {
            try {
                if (IsUserDataRealmAvailable) {
                    var userDataRealm = await GetRealmInstanceAsync(_userDataRealmConfig);
                    userDataRealm?.Dispose();
                    _userDataRealmConfig = null;
                }

                if (IsDeferredStatesRealmAvailable) {
                    var deferredStatesRealm = await GetRealmInstanceAsync(_deferredStatesRealmConfig);
                    deferredStatesRealm?.Dispose();
                    _deferredStatesRealmConfig = null;
                }
            } catch (Exception e) {
                e.TrackError();
            }
        }

        /// <summary>
        /// The deferred-states realm is cleared only if the user realm was cleared. Returns false
        /// as soon as one step throws.
        /// </summary>
        public async Task<bool> WipeUserData() {
            bool result = await ClearRealm(_userDataRealmConfig);
            if (result) {
                result = await ClearRealm(_deferredStatesRealmConfig);
            }

            return result;
        }

        /// <summary>
        /// Removes every object in one committed write transaction, then disposes the instance and
        /// deletes the file. Any exception is tracked and turns into a false result.
        /// </summary>
        private async Task<bool> ClearRealm(RealmConfiguration config) {
            var result = false;
            try {
                var realm = await Realms.Realm.GetInstanceAsync(config);
                using (var trans = realm.BeginWrite()) {
                    realm.RemoveAll();
                    trans.Commit();
                }
                realm.Dispose();
                Realms.Realm.DeleteRealm(config);
                result = true;
            } catch (Exception e) {
                e.TrackError();
            }
            return result;
        }

        /// <summary>
        /// Each configuration is nulled right after its own drop. An exception thrown by the first
        /// drop skips the second.
        /// </summary>
        public async Task DropUserRealm() {
            try {
                await DropRealm(_userDataRealmConfig);
                _userDataRealmConfig = null;

                await DropRealm(_deferredStatesRealmConfig);
                _deferredStatesRealmConfig = null;
            } catch (Exception e) {
                e.TrackError();
            }
        }

        public async Task DropCommonRealm() {
            try {
                await DropRealm(_commonDataRealmConfig);
                _commonDataRealmConfig = null;
            } catch (Exception e) {
                e.TrackError();
            }
        }

        /// <summary>
        /// A null configuration is a no-op, so dropping a database that was never configured does
        /// nothing.
        /// </summary>
        private async Task DropRealm(RealmConfiguration config) {

            if (config == null) {
                return;
            }

            // Opening first may itself delete and recreate the file through the recovery paths in
            // GetRealmInstanceAsync. This call sits outside the try, so its exceptions reach the
            // caller.
            var realm = await GetRealmInstanceAsync(config);
            try {
                if (realm != null) {
                    realm.Dispose();
                    Realms.Realm.DeleteRealm(config);
                }

            } catch (Exception e) {
                e.TrackError();
            }
        }

        /// <summary>
        /// On any open failure it disposes tracked instances, deletes the file and opens again. If
        /// that also fails, it deletes once more and makes a last open attempt whose exception
        /// propagates. Both failure branches run the same steps; only the first logs a mismatch
        /// message.
        /// </summary>
        async Task<Realms.Realm> GetRealmInstanceAsync(RealmConfiguration config) {
            var startTime = DateTime.Now;

            try {
                var output = await Realms.Realm.GetInstanceAsync(config);
                lock (_dictionaryLocker) {
                    _realms.Add(output);
                }

                return output;
            }
            catch (RealmMismatchedConfigException)
            {
                // The exception is created only so it can be tracked; it is never thrown.
                new InvalidOperationException("Realm Mismatched Config - most likely version of realm have been not incremented. Or migration failed or not exists").TrackError();
                lock (_dictionaryLocker) {
                    // Every tracked instance is disposed before deletion. Each dispose is wrapped
                    // on its own, so one failure does not stop the rest.
                    foreach (var realm in _realms) {
                        try {
                            realm.Dispose();
                        }
                        catch (Exception e) {
                            e.TrackError();
                        }

                    }
                    _realms.Clear();
                }

                try {
                    Realms.Realm.DeleteRealm(config);
                }
                catch (Exception e) {
                    e.TrackError();
                }

                try {
                    var output = await Realms.Realm.GetInstanceAsync(config);
                    lock (_dictionaryLocker) {
                        _realms.Add(output);
                    }

                    return output;
                }
                catch (Exception ex2) {
                    ex2.TrackError();
                    // Last attempt: neither this delete nor the open below is caught, so failures
                    // reach the caller.
                    Realms.Realm.DeleteRealm(config);
                    return await Realms.Realm.GetInstanceAsync(config);
                }
            }
            catch (Exception ex) {
                ex.TrackError();
                lock (_dictionaryLocker) {
                    foreach (var realm in _realms) {
                        try {
                            realm.Dispose();
                        }
                        catch (Exception e) {
                            e.TrackError();
                        }

                    }
                    _realms.Clear();
                }

                try {
                    Realms.Realm.DeleteRealm(config);
                }
                catch (Exception e) {
                    e.TrackError();
                }
                
                try {
                    var output = await Realms.Realm.GetInstanceAsync(config);
                    lock (_dictionaryLocker) {
                        _realms.Add(output);
                    }

                    return output;
                } catch (Exception ex2) {
                    ex2.TrackError();
                    Realms.Realm.DeleteRealm(config);
                    return await Realms.Realm.GetInstanceAsync(config);
                }
            }
            finally {
                // Only the shared database is labelled "Common"; the user and deferred-states
                // databases are both logged as "User".
                var configName = "User";
                if (config == _commonDataRealmConfig) {
                    configName = "Common";
                }
                lock (_dictionaryLocker) {
                    // Runs on success and on failure alike, so the list only ever holds instances
                    // from calls still in progress.
                    _realms?.Clear();
                }

                System.Console.WriteLine(configName + " GetRealmInstanceAsync time - " + (DateTime.Now - startTime).TotalSeconds);
            }
        }

        /// <summary>
        /// The isCommon argument is not read. The file name and the key both come from SHA-512, and
        /// the key hash covers the hashed file name plus the key text.
        /// </summary>
        private RealmConfiguration GetRealmConfiguration(string newRealmName, string encryptionKey, bool isCommon, ulong version) {
            var name = GetRealmName(newRealmName);
            var key = GetEncryptionKey(name + encryptionKey);

            var config = new RealmConfiguration(name) {
                SchemaVersion = version,
                EncryptionKey = key,
                ShouldCompactOnLaunch = (totalBytes, usedBytes) => {
                    // Example: 100 MB total with 60 MB used gives 0.6, which is below 0.7, so the
                    // file is compacted on open. With a total of zero the division yields NaN, the
                    // comparison is false, and nothing is compacted.
                    var percentUsed = (double)usedBytes / totalBytes;
                    return percentUsed < 0.7;
                },
            };

            return config;
        }

        private string GetRealmName(string name) {
            // A SHA-512 hash of the name is 64 bytes, which becomes 128 hex characters plus the
            // extension. The raw name therefore never appears on disk.
            var hash = GetEncryptionKey(name);
            return HashToString(hash) + RealmExtension;
        }

        /// <summary>
        /// Returns 64 bytes, the length Realm requires for an encryption key.
        /// </summary>
        private byte[] GetEncryptionKey(string name) {
            using (var sha512 = new SHA512Managed()) {
                return sha512.ComputeHash(System.Text.Encoding.UTF8.GetBytes(name));
            }
        }

        private string HashToString(byte[] hashBytes) {
            var builder = new StringBuilder();
            foreach (var t in hashBytes) {
                // "X2" writes two uppercase hex digits per byte, for example 10 becomes "0A", so
                // every byte adds exactly two characters.
                builder.Append(t.ToString("X2"));
            }

            return builder.ToString();
        }

        #endregion

        #region MigrationStrategies

        private void RegisterMigrationStrategies() {

        }

        #endregion
    }

    /// <summary>
    /// A plain exception with a default constructor and a message-only constructor.
    /// </summary>
    public class RealmNotInitializedException : Exception {
        public RealmNotInitializedException() {
        }

        public RealmNotInitializedException(string message)
            : base(message) {
        }
    }
}
