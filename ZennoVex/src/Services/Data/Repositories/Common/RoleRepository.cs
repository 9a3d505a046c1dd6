/*
 * Reads roles from Realm in three ways: by one level, by a set of levels among roles the user
 * manages, or by an explicit list of ids. Level queries pass a predicate to the inherited GetAll,
 * and the id lookup runs a RealmQueryBuilder query on a realm instance.
 */
using Binbin.Linq;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ZennoVex.Extensions;
using ZennoVex.Services.Data.Core;
using ZennoVex.Services.Data.Models.Common;

namespace ZennoVex.Services.Data.Repositories.Common
{
    class RoleRepository : Repository<RoleData>, IRoleRepository
    {
        public async Task<IList<RoleData>> GetAll(long levelId)
        {
            return await this.GetAll(x => x.LevelId == levelId);
        }

        public async Task<IList<RoleData>> GetAllManaged(params string[] levelIds)
        {
            var predicate = PredicateBuilder.Create<RoleData>(x => x.IsManagedByUser);

            // Starts from False so each Or adds a match; without level ids every managed role is
            // kept (RoleService asks so for a user who sees every level).
            var levelPredicate = PredicateBuilder.False<RoleData>();

            if (levelIds?.Any() == true)
            {
                foreach (var levelId in levelIds)
                {
                    var longLevelId = levelId.ToNullableLong();

                    levelPredicate = levelPredicate.Or(x => x.LevelId == longLevelId);
                }

                // The final filter is IsManagedByUser AND (LevelId == a OR LevelId == b ...). For
                // example, ids "1" and "2" keep managed roles at level 1 or 2.
                predicate = predicate.And(levelPredicate);
            }

            predicate.Compile();

            return await GetAll(predicate);
        }

        public async Task<IList<RoleData>> GetAllByIds(IEnumerable<string> ids)
        {
            var realm = await this.GetRealmInstanceAsync();
            // ToList materializes the query, so callers get a plain list instead of a live Realm
            // result.
            return new RealmQueryBuilder<RoleData>().In("Id", ids, false).Build(realm).ToList();
        }
    }
}
