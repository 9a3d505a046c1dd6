/*
 * Contract for location calls: all locations for a nullable last update date, wrapped in
 * LocationsSynchronizationInfo, and the children of one organization location for a search text
 * and an int limit.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.Api.Services.Common
{
    public interface ILocationApiService : IApiService
    {
        Task<ResponseMetaData<LocationsSynchronizationInfo>> GetAll(DateTime? lastUpdateDate);

        Task<ResponseMetaData<IList<OrganizationLocation>>> GetOrganizationLocationsChildren(string id, string searchText, int limit);
    }
}
