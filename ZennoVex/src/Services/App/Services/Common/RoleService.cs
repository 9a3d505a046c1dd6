/*
 * Keeps a local store of roles in step with the API and answers role queries from that store,
 * filtering by level and by permission. Most reads go through RunAsync into DataService.
 * Permission queries pick their level scope in GetAllManagedByPermissionAndLocation: an explicit
 * level, else the reporting locations' levels for users without the P1301 permission, else no
 * level limit. SynchronizeAll and InvalidateLocale share the stored last-update date: sync reads
 * and advances it, and a locale change clears it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZennoVex.Extensions;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Services.Common;
using ZennoVex.Services.App.Extensions;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Services.Settings;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.Common;
using ZennoVex.Services.Data.Services.Common;
using ZennoVex.Services.Utilities.Permissions;
using Splat;
using Xamarin.Forms.Internals;

namespace ZennoVex.Services.App.Services.Common
{
    internal class RoleService : SynchronizationService<Role, RoleData>, IRoleService
    {
        public DataSetTemplate RolesByLevelId => DataService.RolesByLevelId;
        public DataSetTemplate RolesByUserTypePermission => DataService.RolesByUserTypePermission;
        public DataSetTemplate RolesByUserTypePermissionAndLevelId => DataService.RolesByUserTypePermissionAndLevelId;
        public DataSetTemplate DistributedTaskReceiverRoles => DataService.DistributedTaskReceiverRoles;
        public DataSetTemplate DistributedTaskReceiverRolesByLevelId => DataService.DistributedTaskReceiverRolesByLevelId;

        protected new IRoleApiService ApiService => (IRoleApiService)base.ApiService;

        protected new IRoleDataService DataService => (IRoleDataService)base.DataService;

        private IUserKeyValueService UserKeyValueService => Locator.Current.GetService<IUserKeyValueService>();
        private IPermissionService PermissionService => Locator.Current.GetService<IPermissionService>();
        private ILocationService LocationService => Locator.Current.GetService<ILocationService>();

        internal RoleService(IRoleDataService dataService, IRoleApiService apiService) : base(dataService, apiService)
        { }

        public async Task<IList<Role>> GetAll(string levelId = null)
        {
            return await RunAsync(async () =>
            {
                return await DataService.GetAll(levelId);
            });
        }

        public async Task<IList<Role>> GetAllDistributedReceiverRoles(string levelId = null)
        {
            // Receiver roles are roles managed under the UT900 permission, scoped by the same
            // level rules as any other permission query.
            return await GetAllManagedByPermissionAndLocation(Permissions.UT900, levelId);
        }

        public async Task<IList<Level>> GetAllDistributedReceiverLevels()
        {
            // Takes each receiver role's Level. Distinct relies on Level's own equality to merge
            // roles that share a level.
            return (await GetAllManagedByPermissionAndLocation(Permissions.UT900))
                .Select(x => x.Level)
                .Distinct()
                .ToList();
        }

        public async Task<IList<Role>> GetAllManagedByPermissionAndLocation(long requiredPermission, string levelId = null)
        {
            return await RunAsync(async () =>
            {
                // An explicit levelId is checked first, so it takes precedence even for a user
                // without P1301; "L1" gives a single-level query.
                if (levelId != null)
                {
                    return await DataService.GetAllManagedByUserTypePermissionAndLevelIds(requiredPermission, levelId);
                }
                else if (!PermissionService.HasP1301Permission())
                {
                    // Without P1301 the query is limited to the levels of the locations returned
                    // by GetAllReporting. Null level ids are dropped and repeats removed, so three
                    // locations on levels A, A and null give the array ["A"].
                    var locationReports = await LocationService
                       .GetAllReporting();

                    var levelIds = locationReports
                        .Select(x => x.LevelId.ToNullableString())
                        .Where(x => x != null)
                        .Distinct();

                    return await DataService.GetAllManagedByUserTypePermissionAndLevelIds(requiredPermission, levelIds.ToArray());
                }

                // Reached only with no levelId and with P1301, so only the permission filters the
                // roles.
                return await DataService.GetAllManagedByUserTypePermissionAndLevelIds(requiredPermission);
            });
        }

        public async Task SynchronizeAll()
        {
            // The same key is cleared by InvalidateLocale, which makes the next call here read the
            // date again after a locale change.
            var lastUpdateDate = await UserKeyValueService.Get<DateTime?>("ROLES_SYNC_LAST_UPDATE_DATE");
            await SynchronizeAsync(
                async () => await ApiService.GetAll(lastUpdateDate),
            async (RolesSynchronizationInfo model) =>
            {
                // ToDictionary throws if the payload lists the same level Id twice.
                var levelsMap = model.Levels.ToDictionary(key => key.Id, value => value);

                model.ManagedRoles.ForEach(role =>
                {
                    // LevelId is turned into a string to match the level keys; a role with no
                    // matching level gets a null Level.
                    role.Level = levelsMap.GetValueOrDefault(role.LevelId.ToString());
                });

                // Only dated roles count. With none, Max over the empty nullable sequence yields
                // null, and the stored date stays as it was.
                var lastUpdateDateRoleDate = model.ManagedRoles
                    .Where(x => x.UpdatedAt != null)
                    .Max(x => x.UpdatedAt);

                // Roles are stored before the date is advanced, so a failed insert does not move
                // the date past roles that were never saved.
                var dataSetId = await DataService.InsertAll(model.ManagedRoles);
                if (lastUpdateDateRoleDate != null)
                {
                    await UserKeyValueService.Insert("ROLES_SYNC_LAST_UPDATE_DATE", lastUpdateDateRoleDate.Value);
                }
                // Removal uses the separate AllRolesIds list, not ManagedRoles, so local roles
                // absent from the server's id list are deleted even when ManagedRoles holds only
                // some roles.
                var deleteRowsCount = await DataService.DeleteAllNotIn(model.AllRolesIds);
                // The insert result and the deleted-row count are combined into the value that the
                // sync callback returns.
                return dataSetId.Merge(deleteRowsCount);
            });
        }

        public async Task<Role> Get(string id)
        {
            return await DataService.Get(id);
        }

        public async Task<IList<Role>> GetAllByIds(IEnumerable<string> ids)
        {
            return await DataService.GetAllByIds(ids);
        }

        public async Task InvalidateLocale(string localeSuffix)
        {
            // The comparison ignores case, so switching between "EN" and "en" changes nothing.
            var previousLocale = await UserKeyValueService.Get<string>("ROLES_LAST_LOCALE");
            if (!string.Equals(localeSuffix, previousLocale, StringComparison.InvariantCultureIgnoreCase))
            {
                // Clearing the sync date first means the next SynchronizeAll passes no date to the
                // API and reloads the roles in the new locale.
                await UserKeyValueService.Insert<string>("ROLES_SYNC_LAST_UPDATE_DATE", null);
                await UserKeyValueService.Insert<string>("ROLES_LAST_LOCALE", localeSuffix);
            }
        }

        public async Task<IList<Role>> GetAllByUserTypePermission(long permission)
        {
            return await RunAsync(async () =>
            {
                return await DataService.GetAllByUserTypePermission(permission);
            });
        }

        protected override async Task<IList<Role>> GetAll(DataSetId dataSetId)
        {
            // A permission fragment that does not parse as a long yields null, and the base result
            // is used.
            var permissionId = dataSetId.FindIdFor(nameof(Role.Permissions))?.Fragment.ToNullableLong();
            var levelId = dataSetId.FindIdFor(nameof(Role.LevelId))?.Fragment;

            var allRolesInLevelSet = await base.GetAll(dataSetId);

            if (permissionId != null)
            {
                // When the data set carries a permission, the roles are queried again through the
                // permission and level rules; the base result fetched above is then unused.
                return await GetAllManagedByPermissionAndLocation(permissionId.Value, levelId);
            }

            return allRolesInLevelSet;
        }

        protected override bool IsGlobalBroadcast(DataSetId dataSetId)
        {
            if (base.IsGlobalBroadcast(dataSetId))
            {
                return true;
            }

            // Besides the base rule, any data set id whose permission fragment is numeric counts
            // as a global broadcast.
            var criteriaId = dataSetId.FindIdFor(nameof(Role.Permissions));
            return criteriaId?.Fragment.ToNullableLong() != null;
        }
    }
}
