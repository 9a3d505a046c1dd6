/*
 * Serves user entities, filtering by role, primary location and additional locations. Role queries
 * go to the repository, while location filters run in memory on mapped users, comparing numeric
 * ids parsed from strings. The data-set id for a list of users is widened with each additional
 * location when its last level is PrimaryLocationId, and bulk inserts report the global broadcast
 * id instead of a per-set id.
 */
using System;
using System.Reactive.Linq;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Repositories.Common;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.Utilities.Permissions;
using ZennoVex.Services.Data.Models.Common;
using System.Linq.Expressions;
using Binbin.Linq;

namespace ZennoVex.Services.Data.Services.Common
{
    internal class UserDataService :DataService<User, UserData> , IUserDataService
    {
        public new DataSetTemplate UsersByLocationId => DefaultDataSetTemplate.CreateTemplateByAppendingLevels("PrimaryLocationId");

        public new DataSetTemplate UsersByPermission => DefaultDataSetTemplate.CreateTemplateByAppendingLevels("Permissions");

        public new DataSetTemplate UsersByPermissionAndLocationId => UsersByPermission.CreateTemplateByAppendingLevels("PrimaryLocationId");

        public new DataSetTemplate Assignees => UsersByPermission.CreateTemplateByAppendingIdTemplate(Permissions.UT910.ToString());
        public new DataSetTemplate AssigneesByLocationId => Assignees.CreateTemplateByAppendingLevels("PrimaryLocationId");


        protected new IUserRepository Repository
        {
            get { return (IUserRepository)base.Repository; }
        }


        public UserDataService(IUserRepository repository)
            : base(repository)
        {
        }

        public async Task<IList<User>> GetAll(string locationId)
        {
            var users = await GetAll();
            // A null or non-numeric locationId leaves all users unfiltered; otherwise a user
            // matches on its primary or on any additional location.
            if (locationId != null && long.TryParse(locationId, out var longId))
            {
                users = users.Where(user => user.PrimaryLocationId == longId || user.AdditionalLocationIds?.Contains(longId) == true).ToList();
            }
            return users;
        }

        public async Task<IList<User>> GetAllManagedByRoleIdsAndLocationIds(
            IEnumerable<string> roleIds,
            bool includeAdditionalLocations,
            string searchTerm,
            int maxUsers,
            params string[] locationIds)
        {
            // maxUsers is not passed here, so the cap below counts only users that pass the
            // location check.
            var users = await GetAllByRoleIds(roleIds, searchTerm);

            var allowedUsers = new List<User>();
            foreach(var user in users)
            {
                var additionalLocationIds = user.AdditionalLocationIds?.Select(x => x.ToString()) ?? new List<string>();
                // Locations compare as strings, and additional ones count only when
                // includeAdditionalLocations is set.
                if (locationIds.Contains(user.PrimaryLocationId.ToString()) || (includeAdditionalLocations && locationIds.Intersect(additionalLocationIds).Any()))
                {
                    allowedUsers.Add(user);
                    // A cap of 0 or less means no limit; with maxUsers 2 the loop stops right
                    // after the second match.
                    if (maxUsers > 0 && allowedUsers.Count >= maxUsers)
                    {
                        break;
                    }
                }
            }
            return allowedUsers;
        }

        public async Task<IList<User>> GetAllByRoleIds(IEnumerable<string> roleIds, string searchTerm = null, int maxUsers = -1)
        { 
            var users = await Repository.GetAllByRoleIds(roleIds, searchTerm, maxUsers);
            return MapToEntitiesList(users);
        }

        protected override DataSetId GetDataSetId(IEnumerable<UserData> list)
        {
            var dataSetId = base.GetDataSetId(list);
            // The parent of the bottom id is the level above the leaf, whose fragment names the
            // grouping field.
            var lastLevelId = dataSetId.Bottom().Parent;
            if (Equals(lastLevelId?.Fragment, "PrimaryLocationId"))
            {
                // Each additional location becomes a child id under that level, so a user with
                // primary 5 and additional 7 and 9 also marks the 7 and 9 data sets.
                foreach (var additionalLocationId in list.SelectMany(user => user.AdditionalLocationIds))
                {
                    lastLevelId?.AddChild(new DataSetId(additionalLocationId.ToString(), true));
                }
            }

            return dataSetId;
        }

        public async Task<IList<User>> GetAllByRoleIdAndLocationIds(string roleId, IEnumerable<string> locationIds)
        {
            var users = await GetAllByRoleIds(new [] { roleId });

            // The predicate starts false and ORs in one primary-location test per parseable id, so
            // with no valid ids the result is empty; additional locations are not checked here.
            Expression<Func<User, bool>> predicate = PredicateBuilder.False<User>();
            foreach(var locationId in locationIds)
            {
                if(locationId != null && long.TryParse(locationId, out var longId))
                {
                    predicate = predicate.Or(user => user.PrimaryLocationId == longId);
                }
            }
            return (users.Where(predicate.Compile())).ToList();
        }

        public override async Task<DataSetId> InsertAll(IEnumerable<User> list)
        {
            await MapEnumerableAndExecute(list, Repository.InsertAll);
            return GetGlobalBroadcastId();
        }
    }
}
