/*
 * Fetches roles for the managed locations, filtered by an update date, and keeps an obsolete call
 * to the older role list.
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
    internal class RoleApiService : ApiService, IRoleApiService
    {
        public async Task<ResponseMetaData<RolesSynchronizationInfo>> GetAll(DateTime? lastUpdateDate)
        {
            // Like LocationApiService.GetAll, this sends ToIsoFormat of lastUpdateDate as
            // updatedSinceDateTime. It receives one synchronization object rather than a bare
            // list.
            return await RunApiCall<RolesSynchronizationDto, RolesSynchronizationInfo>(() => RestWebServiceExtensions.CreateGetRequest("api/roles/bymanagedlocations?updatedSinceDateTime={0}", lastUpdateDate.ToIsoFormat()));
        }

        /// <summary>
        /// The request and result types match DistributionDepartmentApiService.GetAllOld exactly.
        /// </summary>
        [Obsolete("use GetAll")]
        public async Task<ResponseMetaData<IList<Role>>> GetAllOld()
        {
            return await RunApiCall<IList<RoleDto>, IList<Role>>(() => RestWebServiceExtensions.CreateGetRequest("api/predistributedtasks/roles"));
        }
    }
}
