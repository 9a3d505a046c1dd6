/*
 * Contract for fetching the list of corporate departments; the call takes no filter or paging
 * arguments.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.Api.Services.Common
{
    public interface ICorporateDepartmentApiService : IApiService
    {
        Task<ResponseMetaData<IList<CorporateDepartment>>> GetAll();
    }
}
