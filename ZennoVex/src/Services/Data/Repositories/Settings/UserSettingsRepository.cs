/*
 * Reuses AppSettingsRepository's queries, including GetAll by user id, but directs them at the
 * user data realm.
 */
using System.Threading.Tasks;
using ZennoVex.Services.Data.Core;

namespace ZennoVex.Services.Data.Repositories.Settings
{
    internal class UserSettingsRepository : AppSettingsRepository, IUserSettingsRepository
    {
        protected override async Task<Realms.Realm> GetRealmInstanceAsync()
        {
            return await RealmHelper.Instance.GetUserDataRealmInstanceAsync();
        }
    }
}
