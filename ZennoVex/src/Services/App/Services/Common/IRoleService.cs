/*
 * Declares role lookups by level, user-type permission and distributed-task receiver status, with
 * a data-set template for each filter.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.App.Services.Common
{
    public interface IRoleService : INetworkingService, ISynchronizationService
    {
        /// <summary>
        /// The five templates filter by level, by permission, by both, by receiver roles, and by
        /// receiver roles with a level.
        /// </summary>
        Data.DataSet.DataSetTemplate RolesByLevelId { get; }
        Data.DataSet.DataSetTemplate RolesByUserTypePermission { get; }
        Data.DataSet.DataSetTemplate RolesByUserTypePermissionAndLevelId { get; }
        Data.DataSet.DataSetTemplate DistributedTaskReceiverRoles { get; }
        Data.DataSet.DataSetTemplate DistributedTaskReceiverRolesByLevelId { get; }

        Task<IList<Role>> GetAll(string levelId = null);
        Task<IList<Role>> GetAllDistributedReceiverRoles(string levelId = null);
        /// <summary>
        /// Permissions are passed as long values, and levelId is optional.
        /// </summary>
        Task<IList<Role>> GetAllManagedByPermissionAndLocation(long requiredPermission, string levelId = null);
        /// <summary>
        /// SynchronizeAll returns no list, unlike the department and location sync calls.
        /// </summary>
        Task SynchronizeAll();
        Task<Role> Get(string id);
        Task<IList<Role>> GetAllByIds(IEnumerable<string> ids);
        Task InvalidateLocale(string localeSuffix);
        Task<IList<Role>> GetAllByUserTypePermission(long permission);
        Task<IList<Level>> GetAllDistributedReceiverLevels();
    }
}
