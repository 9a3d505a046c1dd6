/*
 * Lists and changes subtasks of a distributed task through the task server. Reads choose between
 * the pre-distributed and distributed routes. The three state changes share one pattern: the
 * parent task id goes in the route and the subtask ids go in a TaskCommentDto body. It derives
 * from ApiService rather than TaskService, so no call here maps a 404 to TaskDeleted.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.Api.Models.Tasks;
using ZennoVex.Services.Api.Networking;
using ZennoVex.Services.App.Models.Tasks;

namespace ZennoVex.Services.Api.Services.Tasks
{
    internal class SubtaskApiService : ApiService, ISubtaskApiService
    {
        public async Task<ResponseMetaData<IList<Subtask>>> GetAllByTaskId(long id, bool isCorporate = false)
        {
            // Corporate tasks read from the predistributedtasks route. Both branches use the same
            // DTO and result types, so only the URL differs.
            if (isCorporate)
            {
                return await RunApiCall<IList<ZennoVexApiModelsTasksDistributedSubTaskModel>, IList<Subtask>>(() =>
                    RestWebServiceExtensions.CreateGetRequest("api/predistributedtasks/{0}/subtasks", id));
            }

            return await RunApiCall<IList<ZennoVexApiModelsTasksDistributedSubTaskModel>, IList<Subtask>>(() =>
                RestWebServiceExtensions.CreateGetRequest("api/distributedtasks/{0}/subtasks", id));
        }

        public async Task<ResponseMetaData<bool>> Complete(string taskId, params string[] ids)
        {
            // The params array is copied into a new List for TaskIds. Called with no ids, the PUT
            // is still sent with an empty list.
            return await RunApiCallHasResponse(() => RestWebServiceExtensions.CreatePutRequest("api/distributedtasks/{0}/completesubtask", taskId)
                .AddBody(new TaskCommentDto { TaskIds = new List<string>(ids) }));
        }

        public async Task<ResponseMetaData<bool>> Reopen(string taskId, params string[] ids)
        {
            // Same body shape as Complete, aimed at the reopensubtask route.
            return await RunApiCallHasResponse(() => RestWebServiceExtensions.CreatePutRequest("api/distributedtasks/{0}/reopensubtask", taskId)
                .AddBody(new TaskCommentDto { TaskIds = new List<string>(ids) }));
        }

        public async Task<ResponseMetaData<bool>> MarkAsNa(string taskId, params string[] ids)
        {
            // Same body shape as Complete, aimed at the marknasubtask route.
            return await RunApiCallHasResponse(() => RestWebServiceExtensions.CreatePutRequest("api/distributedtasks/{0}/marknasubtask", taskId)
                .AddBody(new TaskCommentDto { TaskIds = new List<string>(ids) }));
        }
    }
}
