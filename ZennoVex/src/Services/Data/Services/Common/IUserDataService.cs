/*
 * Declares the data service between User and UserData, with queries by location, role ids and
 * search term, plus dataset templates for location and permission filters.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.Common;

namespace ZennoVex.Services.Data.Services.Common
{
    public interface IUserDataService : IDataService<User, UserData>
    {
        Task<IList<User>> GetAll(string locationId);
        /// <summary>
        /// maxUsers defaults to -1, and locationIds is a params array, so it comes last and callers
        /// list location ids directly after the other arguments.
        /// </summary>
        Task<IList<User>> GetAllManagedByRoleIdsAndLocationIds(IEnumerable<string> roleIds, bool includeAdditionalLocations, string searchTerm, int maxUsers = -1, params string[] locationIds);
        /// <summary>
        /// searchTerm defaults to null and maxUsers to -1.
        /// </summary>
        Task<IList<User>> GetAllByRoleIds(IEnumerable<string> roleIds, string searchTerm = null, int maxUsers = -1);
        DataSetTemplate UsersByLocationId { get; }
        DataSetTemplate UsersByPermission { get; }
        DataSetTemplate UsersByPermissionAndLocationId { get; }
        DataSetTemplate AssigneesByLocationId { get; }
        DataSetTemplate Assignees { get; }
        Task<IList<User>> GetAllByRoleIdAndLocationIds(string roleId, IEnumerable<string> locationIds);
    }
}
