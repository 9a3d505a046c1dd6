/*
 * Loads the list of predistributed task types from the server in a single GET, requested as
 * TaskCategoryDto items and returned as TaskCategory items through the inherited runner.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.Api.Networking;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.Api.Services.Common
{
    internal class TaskCategoryApiService : ApiService, ITaskCategoryApiService
    {
        public async Task<ResponseMetaData<IList<TaskCategory>>> GetAll()
        {
            return await this.RunApiCall<IList<TaskCategoryDto>, IList<TaskCategory>>(() =>
                    RestWebServiceExtensions.CreateGetRequest("api/predistributedtasks/tasktypes"));
        }
    }
}
