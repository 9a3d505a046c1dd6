/*
 * Holds app settings records in the common data realm, which it selects by overriding
 * GetRealmInstanceAsync, and lists them by user id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Data.Core;
using ZennoVex.Services.Data.Models.Settings;

namespace ZennoVex.Services.Data.Repositories.Settings
{
    internal class AppSettingsRepository : Repository<AppSettingsData>, IAppSettingsRepository
    {
        /// <summary>
        /// Subclasses override this again to run the same queries against another realm.
        /// </summary>
        protected override async Task<Realms.Realm> GetRealmInstanceAsync()
        {
            return await RealmHelper.Instance.GetCommonDataRealmInstanceAsync();
        }

        public async Task<IList<AppSettingsData>> GetAll(string userId)
        {
            return await GetAll(x => x.UserId == userId);
        }
    }
}
