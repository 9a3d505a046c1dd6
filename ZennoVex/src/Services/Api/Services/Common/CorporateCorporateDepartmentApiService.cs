/*
 * Fetches the full corporate department list in one GET under api/predistributedtasks, with no
 * parameters and no update date. The reply is read as a list of CorporateDepartmentDto and
 * returned as a list of CorporateDepartment.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.Api.Networking;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.Api.Services.Common
{
    internal class CorporateCorporateDepartmentApiService : ApiService, ICorporateDepartmentApiService
    {
        public async Task<ResponseMetaData<IList<CorporateDepartment>>> GetAll()
        {
            return await RunApiCall<IList<CorporateDepartmentDto>, IList<CorporateDepartment>>(() => RestWebServiceExtensions.CreateGetRequest("api/predistributedtasks/departments"));
        }
    }
}
