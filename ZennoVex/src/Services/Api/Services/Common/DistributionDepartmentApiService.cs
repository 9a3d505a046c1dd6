/*
 * Loads distribution departments for the mobile list and sends an optional last update date with
 * the request.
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
    internal class DistributionDepartmentApiService : ApiService, IDistributionDepartmentApiService
    {
        public async Task<ResponseMetaData<IList<DistributionDepartment>>> GetAll(DateTime? lastUpdateDate)
        {
            // lastUpdateDate is rendered by ToIsoFormat and placed into the lastUpdateDate query
            // parameter of the request.
            return await RunApiCall<IList<DistributionDepartmentDto>, IList<DistributionDepartment>>(() => RestWebServiceExtensions.CreateGetRequest("/api/distrdepartments/mobilelist?lastUpdateDate={0}", lastUpdateDate.ToIsoFormat()));
        }

        /// <summary>
        /// This obsolete variant returns roles, not departments, from the same
        /// api/predistributedtasks/roles endpoint that RoleApiService.GetAllOld calls.
        /// </summary>
        [Obsolete("use GetAll")]
        public async Task<ResponseMetaData<IList<Role>>> GetAllOld()
        {
            return await RunApiCall<IList<RoleDto>, IList<Role>>(() => RestWebServiceExtensions.CreateGetRequest("api/predistributedtasks/roles"));
        }
    }
}
