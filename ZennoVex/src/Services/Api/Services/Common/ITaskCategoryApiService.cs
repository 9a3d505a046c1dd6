/*
 * Contract for fetching the task category list; the call takes no parameters.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.Api.Services.Common
{
    public interface ITaskCategoryApiService : IApiService
    {
        Task<ResponseMetaData<IList<TaskCategory>>> GetAll();
    }
}
