using AutoMapper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZennoVex.Extensions;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.Api.Services.Common;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Services.Settings;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.Common;
using ZennoVex.Services.Data.Services.Common;
using ZennoVex.Services.Utilities.Permissions;
using Splat;

namespace ZennoVex.Services.App.Services.Common
{
    /// <summary>
    /// UserService is used for client-side user operations.
    /// This service will handle a large amount of network requests via
    /// the user APIs, as well as uses a large amount of local storage for Users.
    /// </summary>
    internal class UserService : SynchronizationService<User, UserData>, IUserService
    {
        public DataSetTemplate UsersByLocationId => DataService.UsersByLocationId;

        public DataSetTemplate UsersByUserTypePermission => DataService.UsersByPermission;

        public DataSetTemplate UsersByUserTypePermissionAndLocationId => DataService.UsersByPermissionAndLocationId;

        public DataSetTemplate AssigneesByLocationId => DataService.AssigneesByLocationId;

        public DataSetTemplate Assignees => DataService.Assignees;

        /// <summary>
        /// Gets the Users API service for the app.
        /// </summary>
        protected IUserApiService ApiService => (IUserApiService)base.ApiService;

        /// <summary>
        /// Gets the Users data service for the app.
        /// </summary>
        protected IUserDataService DataService => (IUserDataService)base.DataService;

        private IUserKeyValueService UserKeyValueService => Splat.Locator.Current.GetService<IUserKeyValueService>();

        private IRoleService RoleService => Splat.Locator.Current.GetService<IRoleService>();

        private ILocationService LocationService => Splat.Locator.Current.GetService<ILocationService>();

        private IPermissionService PermissionService => Splat.Locator.Current.GetService<IPermissionService>();

        private Services.UserProfiles.IUserProfileService UserProfileService => Splat.Locator.Current.GetService<Services.UserProfiles.IUserProfileService>();

        /// <summary>
        /// Initializes a new instance of the <see cref="UserService"/> class.
        /// </summary>
        /// <param name="dataService">The Users data service</param>
        /// <param name="apiService">The Users API service</param>
        internal UserService(IUserDataService dataService, IUserApiService apiService)
            : base(dataService, apiService)
        {
        }

        /// <summary>
        /// Gets all users from the local database.
        /// </summary>
        /// <returns>List of users</returns>
        public async Task<IList<User>> GetAll(string locationId = null)
        {
            return await RunAsync(async () => { return await DataService.GetAll(locationId); });
        }

        /// <summary>
        /// Managed assignees are the users whose role carries the UT910 user type permission. A
        /// maxUsers of -1 is passed through to the data service unchanged.
        /// </summary>
        public async Task<IList<User>> GetAllManagedAssignees(string locationId = null, string searchTerm = null, int maxUsers = -1)
        {
            return await GetAllManagedByPermissionAndLocation(Permissions.UT910, locationId, searchTerm, maxUsers);
        }

        public async Task<IList<User>> GetAllManagedByPermissionAndLocation(long requiredPermission, string locationId = null, string searchTerm = null, int maxUsers = -1)
        {
            IList<User> users = new List<User>();
            // Reporting locations are expanded only when the user has P1302 without P1301. The
            // flag is passed negated to the data query, so a user whose locations are expanded is
            // never also filtered the other way.
            var includeReporting = PermissionService.HasP1302Permission() && !PermissionService.HasP1301Permission();

            if (locationId != null)
            {
                // Without reporting expansion, only the requested location is searched.
                var locationIds = new[] { locationId };
                if (includeReporting)
                {
                    var locations = await LocationService.GetAllReporting(locationId);
                    locationIds = locations.Select(x => x.Id).ToArray();
                }

                var roles = await RoleService.GetAllByUserTypePermission(requiredPermission);
                var usersByLocation = await DataService.GetAllManagedByRoleIdsAndLocationIds(roles.Select(x => x.Id), !includeReporting, searchTerm, maxUsers, locationIds);
                users = usersByLocation;
            }
            else
            {
                var roles = await RoleService.GetAllByUserTypePermission(requiredPermission);
                // A null role list leaves the result empty, so at most the current user is added
                // below.
                if (roles != null)
                {
                    // Users without P1301 are limited to the locations returned by
                    // GetAllReporting(null). Users with P1301 get every user holding a matching
                    // role.
                    if (!PermissionService.HasP1301Permission())
                    {
                        var locations = await LocationService.GetAllReporting(null);
                        var usersByRoleAndLocation = await DataService.GetAllManagedByRoleIdsAndLocationIds(roles.Select(x => x.Id), !includeReporting, searchTerm, maxUsers, locations.Select(x => x.Id).ToArray());
                        users = usersByRoleAndLocation;
                    }
                    else
                    {
                        var usersByRole = await DataService.GetAllByRoleIds(roles.Select(x => x.Id), searchTerm, maxUsers);
                        // Users with a PrimaryLocationId of zero or less are dropped from the
                        // all-roles query.
                        users = usersByRole.Where(x => x.PrimaryLocationId > 0).ToList();
                    }
                }
            }

            // The current user is added only when missing from the results, holds the required
            // permission, and matches the search term. The match is a case-sensitive Contains on
            // Name. This addition is not capped by maxUsers.
            if (users.All(x => x.Id != UserProfileService.Profile.Id))
            {
                if (PermissionService.HasUserTypePermission(requiredPermission))
                {
                    if (string.IsNullOrEmpty(searchTerm) || UserProfileService.Profile.Name.Contains(searchTerm))
                    {
                        users.Add(UserProfileService.Profile);
                    }
                }
            }

            // Sorting happens after the current user is added, so that user appears in name order
            // instead of last.
            return users.OrderBy(x => x.FullName).ToList();
        }

        /// <summary>
        /// Synchronizes all User data between the local Users databases
        /// and the remote Users database.
        /// </summary>
        public async Task SynchronizeAll()
        {
            // Roles are synchronized first so that role lookups made for these users are current.
            await RoleService.SynchronizeAll();

            // A null date on the first sync is passed to the API as is.
            var lastUpdateDate = await UserKeyValueService.GetOrCreate<DateTime?>("USERS_SYNC_LAST_UPDATE_DATE");

            await SynchronizeAsync<UsersSynchronizationInfo>(
            async () => await ApiService.GetAll(lastUpdateDate),
            async (model) =>
            {
                // Users without LastUpdatedAt are ignored here. If none have a value, the stored
                // date is left unchanged.
                var lastUpdateDateUsers = model.ManagedUsers
                .Where(x => x.LastUpdatedAt.HasValue)
                .Max(x => x.LastUpdatedAt);

                var insertedIds = await DataService.InsertAll(model.ManagedUsers);

                if (lastUpdateDateUsers.HasValue)
                {
                    // The newest timestamp among the received users becomes the starting point for
                    // the next incremental sync.
                    await UserKeyValueService.Insert("USERS_SYNC_LAST_UPDATE_DATE", lastUpdateDateUsers.Value);
                }
                // AllUsersIds lists every user that still exists, so any local user not in it is
                // deleted, even on an incremental sync.
                var deleteIds = await DataService.DeleteAllNotIn(model.AllUsersIds);
                return insertedIds.Merge(deleteIds);
            }, logMessage: nameof(SynchronizeAll));
        }


        /// <summary>
        /// Gets a User entity from the database by its ID
        /// </summary>
        /// <param name="id">The ID of the User</param>
        /// <returns>A User entity object or null</returns>
        public async Task<User> Get(string id)
        {
            return await RunAsync(async () => { return await DataService.Get(id); });
        }

        /// <summary>
        /// Gets all user entities as a list from the data service.
        /// </summary>
        /// <returns>A list of all user entities</returns>
        protected override async Task<IList<User>> GetAll(DataSetId dataSetId)
        {
            // A Permissions fragment that parses as a number marks an assignee data set. This
            // takes priority over a PrimaryLocationId fragment.
            var permissionId = dataSetId.FindIdFor("Permissions")?.Fragment.ToNullableLong();
            var locationId = dataSetId.FindIdFor("PrimaryLocationId")?.Fragment;

            if (permissionId != null)
            {
                // request for all users surfaced as assignees
                return await GetAllManagedByPermissionAndLocation(permissionId.Value, locationId);
            }

            if (locationId != null)
            {
                // request for users for a specific location
                return await DataService.GetAll(locationId);
            }

            return await base.GetAll(dataSetId);
        }

        public async Task<IList<User>> GetImpersonateUsersList(string searchParam)
        {
            // get impersonated users api call starts from here
            return await CallApiAsync(async () =>
            {
                return await ApiService.GetImpersonateUsersList(searchParam);
            }, ignoreErrors: true);
        }

        /// <summary>
        /// Inserts an user to the database
        /// </summary>
        /// <param name="user">The user to insert into the database</param>
        public async Task Insert(User user)
        {
            await UpdateDataAsync(DataService.Insert, user);
        }

        /// <summary>
        /// Implementation for deciding if a dataset for a global broadcast
        /// </summary>
        protected override bool IsGlobalBroadcast(DataSetId dataSetId)
        {
            // Assignee data sets keyed by a numeric Permissions fragment are also treated as
            // global broadcasts.
            return base.IsGlobalBroadcast(dataSetId) || dataSetId.FindIdFor("Permissions")?.Fragment.ToNullableLong() != null;
        }

        public Task<IList<User>> GetAllByIdsIn(IEnumerable<string> ids)
        {
            return RunAsync(() => DataService.GetAllByIdsIn(ids));
        }

        public Task<IList<User>> GetAllByRoleAndLocationIds(string roleId, IEnumerable<string> locationIds)
        {
            return RunAsync(() => DataService.GetAllByRoleIdAndLocationIds(roleId, locationIds));
        }
    }
}
