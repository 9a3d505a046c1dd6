/*
 * Reads location data in two ways: a synchronization snapshot of managed locations filtered by an
 * update date, and a text search over the children of one organization location.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Extensions;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.Api.Networking;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.Api.Services.Common
{
    internal class LocationApiService : ApiService, ILocationApiService
    {
        public async Task<ResponseMetaData<LocationsSynchronizationInfo>> GetAll(DateTime? lastUpdateDate)
        {
            // The date goes out as updatedSinceDateTime after ToIsoFormat. The whole reply is one
            // LocationsSynchronizationDto, not a list.
            return await RunApiCall<LocationsSynchronizationDto, LocationsSynchronizationInfo>(() => RestWebServiceExtensions.CreateGetRequest("api/locations/managedlocations?updatedSinceDateTime={0}", lastUpdateDate.ToIsoFormat()));
        }

        /// <summary>
        /// The search term and limit travel in a POST body rather than in the query string, and the
        /// path sits under searchapi instead of api. Both values are passed on as given.
        /// </summary>
        public async Task<ResponseMetaData<IList<OrganizationLocation>>> GetOrganizationLocationsChildren(string id, string searchText, int limit)
        {
            var request = new OrganizationLocationRequest
            {
                SearchTerm = searchText,
                Limit = limit
            };

            return await RunApiCall<IList<OrganizationLocationDto>, IList<OrganizationLocation>>(() => RestWebServiceExtensions.CreatePostRequest("searchapi/organization/locations/{0}/children", id).AddBody(request));
        }
    }
}
