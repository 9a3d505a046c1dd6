/*
 * Declares location lookups, reporting locations, hierarchy queries and per-user location checks,
 * plus locale invalidation and clearing.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.Data.DataSet;

namespace ZennoVex.Services.App.Services.Common
{
    public interface ILocationService : INetworkingService, ISynchronizationService
    {
        DataSetTemplate ReportingLocationsDataSetTemplate { get; }
        Task<IList<Location>> GetAll();
        Task<IList<Location>> GetAllReporting(string locationId = null);
        Task<IList<Location>> SynchronizeAll();
        Task<Location> Get(string id, bool forced = false);
        /// <summary>
        /// isAllHierarchy defaults to true.
        /// </summary>
        Task<IList<Location>> GetWithChild(string id, bool isAllHierarchy = true);
        Task<IList<Location>> GetAllByIds(IEnumerable<string> ids);

        Task InvalidateLocale(string localeSuffix);
        Task Clear();
        /// <summary>
        /// Ids here are long values, and IsLocationAppliesToCurrentUser takes a long, while the
        /// other lookups use string ids.
        /// </summary>
        Task<List<long>> GetAllUsersLocationIds();
        Task<bool> IsLocationAppliesToCurrentUser(long id);
        /// <summary>
        /// Unlike the same method in IElasticSearchBaseService, searchText and limit have defaults
        /// here: null and 50.
        /// </summary>
        Task<IList<OrganizationLocation>> GetOrganizationLocationsChildren(string id, string searchText = null, int limit = 50);
    }
}
