/*
 * Base contract for search-backed services, generic over a facet type and an options type that
 * must be a class.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.App.Services.Common
{
    public interface IElasticSearchBaseService<TElasticFacet, TElasticOptions> : INetworkingService
        where TElasticOptions : class
    {
        Task InitializeOptions();
        Task<TElasticOptions> GetOptions();
        Task SaveOptions(TElasticOptions options);
        Task<TElasticOptions> GetDefaultOptions();
        /// <summary>
        /// ResetOptions takes options that default to null and returns options; the class
        /// constraint is what allows that null default.
        /// </summary>
        Task<TElasticOptions> ResetOptions(TElasticOptions options = null);
        Task ClearOptions();
        Task UpdateOptions();

        Task<IList<OrganizationLocation>> GetOrganizationLocationsChildren(string id, string searchText, int limit);
    }
}
