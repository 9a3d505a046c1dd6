/*
 * Reads users from Realm, always ordered by FullName. GetAllByRoleIds gets its query from
 * GetAllRoleIds, which matches users by role index and an optional search term. It then
 * materializes the results and can cap how many it returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Realms;
using ZennoVex.Extensions;
using ZennoVex.Services.Data.Core;
using ZennoVex.Services.Data.Models.Common;

namespace ZennoVex.Services.Data.Repositories.Common
{
    class UserRepository : Repository<UserData>, IUserRepository
    {
        public override async Task<IList<UserData>> GetAll()
        {
            var realm = await GetRealmInstanceAsync();
            return realm.All<UserData>().OrderBy(x => x.FullName).ToList();
        }

        public async Task<IList<UserData>> GetAllByRoleIds(IEnumerable<string> roleIds, string searchTerm = null, int maxUsers = -1)
        {
            var users = await GetAllRoleIds(roleIds, searchTerm);

            // Zero or a negative value, including the default -1, returns every match. A value of
            // 5 keeps the first five users by FullName.
            if (maxUsers > 0)
            {
                return users.ToList().Take(maxUsers).ToList();
            }
            return users.ToList();
        }

        public async Task<IQueryable<UserData>> GetAllRoleIds(IEnumerable<string> roleIds, string searchTerm)
        {
            var realm = await GetRealmInstanceAsync();

            var roleQuery = new RealmQueryBuilder<UserData>();
            // Keeps users whose RolesIdsIndex contains any of the given role ids.
            roleQuery.ContainsAny(nameof(UserData.RolesIdsIndex), roleIds, false);

            var usersForRoles = roleQuery.Build(realm);

            searchTerm = searchTerm.ToNormalizedString();

            // If the term is null or empty after normalization, only the role filter applies.
            if (!string.IsNullOrEmpty(searchTerm))
            {
                usersForRoles = usersForRoles.Where(x => x.SearchIndex.Contains(searchTerm, StringComparison.OrdinalIgnoreCase));
            }

            usersForRoles = usersForRoles.OrderBy(x => x.FullName);

            // The query is returned unmaterialized and runs only when the caller enumerates it.
            return usersForRoles;
        }
    }
}
