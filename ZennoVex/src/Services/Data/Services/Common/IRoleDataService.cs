/*
 * Declares the data service between Role and RoleData, adding dataset templates and queries keyed
 * by level id, id set or a user type permission passed as a long.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Models.CustomForms;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.Common;

namespace ZennoVex.Services.Data.Services.Common
{
    public interface IRoleDataService : IDataService<Role, RoleData>
    {
        DataSetTemplate RolesByLevelId { get; }
        DataSetTemplate RolesByUserTypePermission { get; }
        DataSetTemplate RolesByUserTypePermissionAndLevelId { get; }
        DataSetTemplate DistributedTaskReceiverRoles { get; }
        DataSetTemplate DistributedTaskReceiverRolesByLevelId { get; }

        /// <summary>
        /// levelId defaults to null when omitted.
        /// </summary>
        Task<IList<Role>> GetAll(string levelId = null);

        Task<IList<Role>> GetAllByIds(IEnumerable<string> ids);
        Task<IList<Role>> GetAllByUserTypePermission(long permission);

        /// <summary>
        /// levelIds is a params array, so callers may pass any number of level ids, or none, as
        /// separate arguments.
        /// </summary>
        Task<IList<Role>> GetAllManaged(params string[] levelIds);

        /// <summary>
        /// permission comes first because a params array must be the last parameter.
        /// </summary>
        Task<IList<Role>> GetAllManagedByUserTypePermissionAndLevelIds(long permission, params string[] levelIds);
    }
}
