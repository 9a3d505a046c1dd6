/*
 * Serves role entities over a role repository, mapping stored role data to app models. Data-set
 * templates describe cache keys as levels appended to the default template, chained so the
 * permission and level variants build on each other. Queries either delegate to repository filters
 * or load roles and keep those passing a bit test on the user-type permission mask.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Repositories.Common;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.Utilities.Permissions;
using ZennoVex.Extensions;
using ZennoVex.Services.Data.Models.Common;

namespace ZennoVex.Services.Data.Services.Common
{
    internal class RoleDataService :DataService<Role, RoleData> , IRoleDataService
    {
        public new DataSetTemplate RolesByLevelId => DefaultDataSetTemplate.CreateTemplateByAppendingLevels("LevelId");

        public new DataSetTemplate RolesByUserTypePermission => DefaultDataSetTemplate.CreateTemplateByAppendingLevels("Permissions");

        public new DataSetTemplate RolesByUserTypePermissionAndLevelId => RolesByUserTypePermission.CreateTemplateByAppendingLevels("LevelId");

        /// <summary>
        /// Appends the UT900 permission name as an id under the Permissions level; the by-level
        /// variant below adds LevelId beneath that.
        /// </summary>
        public new DataSetTemplate DistributedTaskReceiverRoles => RolesByUserTypePermission.CreateTemplateByAppendingIdTemplate(Permissions.UT900.ToString());
        public new DataSetTemplate DistributedTaskReceiverRolesByLevelId => DistributedTaskReceiverRoles.CreateTemplateByAppendingLevels("LevelId");


        protected new IRoleRepository Repository
        {
            // The constructor hands this repository to the base, so this cast recovers the
            // role-specific interface.
            get { return (IRoleRepository)base.Repository; }
        }


        public RoleDataService(IRoleRepository repository)
            :base(repository)
        {

        }

        

        public async Task<IList<Role>> GetAll(string levelId = null)
        {
            // A null or non-numeric levelId has no value and falls back to every role; "12", for
            // example, filters to level 12 through the repository.
            var nullableLevelId = levelId.ToNullableLong();

            if (!nullableLevelId.HasValue)
            {
                return await base.GetAll();
            }

            var rolesData = await Repository.GetAll(nullableLevelId.Value);
            return MapToEntitiesList(rolesData);

        }

       
        public async Task<IList<Role>> GetAllByIds(IEnumerable<string> ids)
        {
            var rolesData = await Repository.GetAllByIds(ids);
            return MapToEntitiesList(rolesData);

        }

        public async Task<IList<Role>> GetAllByUserTypePermission(long permission)
        {
            var roles = await GetAll();

            // Roles without Permissions are dropped; otherwise any shared bit counts, e.g.
            // UserType 6 & permission 2 = 2, so the role is kept.
            return roles.Where(x => x.Permissions != null && (x.Permissions.UserType & permission) > 0).ToList();

        }

        public async Task<IList<Role>> GetAllManaged(params string[] levelIds)
        {
            var roles = await Repository.GetAllManaged(levelIds);
            return MapToEntitiesList(roles);

        }

        public async Task<IList<Role>> GetAllManagedByUserTypePermissionAndLevelIds(long permission, params string[] levelIds)
        {
            var roles = await GetAllManaged(levelIds);
            try
            {
                // Same bit test as GetAllByUserTypePermission, applied to managed roles and then
                // sorted by Name.
                return roles
                    .Where(x => x.Permissions != null && (x.Permissions.UserType & permission) > 0)
                    .OrderBy(x => x.Name)
                    .ToList();
            }
            catch (Exception ex)
            {
                ex.TrackError();
                throw ex;
            }

        }

    }
}
