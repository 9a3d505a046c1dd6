/*
 * Declares user lookups by location, permission, role and id, assignee listing, impersonation
 * candidates and local insert, with data-set templates for the filtered queries.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.App.Services.Common
{
    public interface IUserService : INetworkingService, ISynchronizationService
    {
        Data.DataSet.DataSetTemplate UsersByLocationId { get; }
        Data.DataSet.DataSetTemplate UsersByUserTypePermission { get; }
        Data.DataSet.DataSetTemplate UsersByUserTypePermissionAndLocationId { get; }
        Data.DataSet.DataSetTemplate AssigneesByLocationId { get; }
        Data.DataSet.DataSetTemplate Assignees { get; }

        Task<IList<User>> GetAll(string locationId = null);
        /// <summary>
        /// searchTerm defaults to null and maxUsers to -1 on both managed queries.
        /// </summary>
        Task<IList<User>> GetAllManagedAssignees(string locationId = null, string searchTerm = null, int maxUsers = -1);
        Task<IList<User>> GetAllManagedByPermissionAndLocation(long requiredPermission, string locationId = null,
            string searchTerm = null, int maxUsers = -1);
        Task SynchronizeAll();
        Task<User> Get(string id);
        /// <summary>
        /// Returns User values, the type that IAccountService.TryToImpersonate accepts.
        /// </summary>
        Task<IList<User>> GetImpersonateUsersList(string searchParam);
        Task Insert(User user);
        Task<IList<User>> GetAllByIdsIn(IEnumerable<string> ids);
        /// <summary>
        /// This lookup takes one role id with a set of location ids.
        /// </summary>
        Task<IList<User>> GetAllByRoleAndLocationIds(string roleId, IEnumerable<string> locationIds);
    }
}
