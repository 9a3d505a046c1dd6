/*
 * Wraps the task server's distributed-task endpoints as async calls that return ResponseMetaData.
 * Each method builds a request through RestWebServiceExtensions inside a lambda and hands it to
 * one of the inherited run helpers. The helper names the wire DTO type and the app model type, or
 * returns a bool for body-less results. Single-task reads also pass GetTasksServerError, which
 * turns a 404 into TaskDeleted. Follow-up id listing is the only method that calls itself, paging
 * until the server returns a short page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZennoVex.Extensions;
using ZennoVex.Services.Api.Core;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.Api.Models.Tasks;
using ZennoVex.Services.Api.Networking;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tasks;
using StoreVisitTasks = ZennoVex.Services.Api.Models.Tasks.StoreVisitTasks;

namespace ZennoVex.Services.Api.Services.Tasks
{
    internal class DistributedTaskApiService : TaskService, IDistributedTaskApiService
    {
        /// <summary>
        /// Page size for follow-up id sync. A page of exactly this many ids is taken to mean more
        /// may follow.
        /// </summary>
        private const int IdsLimit = 50000;

        public async Task<ResponseMetaData<IList<DistributedTask>>> GetAllFollowUpTasks(IList<string> parentIds, DateTimeOffset? lastUpdateDate, int take = 0)
        {
            // The ParentIds Select is deferred, so the string-to-long conversion runs when the
            // body is enumerated for sending, not here.
            var followUpTasksSyncBody = new FollowUpTasksSynchronizationRequestDto
            {
                ParentIds = parentIds.Select(x => x.ToLong()),
                UpdatedSince = lastUpdateDate,
                Take = take
            };

            return await RunApiCallCustom<IList<CorporateTaskWithDistributionDto>, IList<DistributedTask>>(
                () => RestWebServiceExtensions.CreatePutRequest("tasks-api/api/v1/MobileSync/GetUpdatedFollowUpTasks")
                    .AddBody(followUpTasksSyncBody));
        }

        public async Task<ResponseMetaData<List<string>>> GetAllFollowUpTaskIds(IList<string> parentIds, int skip = 0)
        {
            var followUpTasksSyncBody = new FollowUpTaskIdsSynchronizationRequestDto
            {
                ParentIds = parentIds.Select(x => x.ToLong()),
                Skip = skip,
                Take = IdsLimit
            };

            // Each call fetches one page starting at skip, with Take fixed at IdsLimit.
            var result = await RunApiCallCustom<IList<long>, List<string>>(
                () => RestWebServiceExtensions.CreatePutRequest("tasks-api/api/v1/MobileSync/GetAvailableFollowUpTaskIds")
                    .AddBody(followUpTasksSyncBody));

            // A full page triggers a recursive call for the next one. With 120,000 ids the pages
            // start at skip 0, 50,000 and 100,000, and the last page has 20,000 ids, which ends
            // the recursion. If the total is an exact multiple of IdsLimit, one extra request
            // comes back empty.
            if (result.IsSuccess && result.Response?.Count >= IdsLimit)
            {
                var nextResult = await GetAllFollowUpTaskIds(parentIds, skip + result.Response.Count);
                // Later pages are appended onto this page's list. A failed later page adds
                // nothing, but its ApiStateData still replaces this one's, so the returned state
                // always belongs to the deepest page fetched.
                result.Response.AddRange(nextResult.Response ?? new List<string>());
                result.ApiStateData = nextResult.ApiStateData;
            }

            return result;
        }

        public async Task<ResponseMetaData<DistributedTask>> Get(long id)
        {
            // GetTasksServerError is passed so a 404 for a removed task comes back as
            // ApiError.TaskDeleted.
            return await RunApiCallCustom<DistributedTask20Dto, DistributedTask>(
                () => RestWebServiceExtensions.CreateGetRequest("tasks-api/api/v1/DistrTask/GetTask/{0}", id),
                GetTasksServerError);
        }

        public async Task<ResponseMetaData<DistributedTask>> GetStoreVisitTask(long id)
        {
            // Store-visit tasks come from a different endpoint and DTO, but map to the same
            // DistributedTask model and share the 404 handling.
            return await RunApiCall<StoreVisitTasks.StoreVisitTaskDto, DistributedTask>(
                () => RestWebServiceExtensions.CreateGetRequest("api/storevisitdistributedtasks/{0}", id),
                GetTasksServerError);
        }

        public async Task<ResponseMetaData<bool>> Complete(string id)
        {
            return await RunApiCallEmptyResponse(() => RestWebServiceExtensions.CreatePutRequest("tasks-api/api/v1/DistrTask/Complete/{0}", id));
        }

        public async Task<ResponseMetaData<bool>> Reopen(string id, Comment changeStatusComment)
        {
            // Without a comment an empty object is still sent, so the PUT always carries a body.
            object content = new object();

            if (changeStatusComment != null)
            {
                content = Mapper.Map<Comment, CommentReopenDto>(changeStatusComment);
            }

            return await RunApiCallEmptyResponse(() => RestWebServiceExtensions.CreatePutRequest("tasks-api/api/v1/DistrTask/Reopen/{0}", id)
                .AddBody(content));
        }

        public async Task<ResponseMetaData<bool>> MarkAsNA(string id)
        {
            return await RunApiCallEmptyResponse(() => RestWebServiceExtensions.CreatePutRequest("tasks-api/api/v1/DistrTask/MarkNa/{0}", id));
        }

        public async Task<ResponseMetaData<bool>> AssignTo(string id, string userId, bool needToNotifyUser)
        {
            // Assignment reuses the comment DTO with an empty comment; the notify flag travels in
            // NotifyAssignee.
            var content = new TaskCommentDto
            {
                UserId = userId.ToNullableLong(),
                Comment = string.Empty,
                NotifyAssignee = needToNotifyUser
            };

            return await RunApiCallEmptyResponse(() => RestWebServiceExtensions.CreatePutRequest("tasks-api/api/v1/DistrTask/Assign/{0}", id)
                .AddBody(content));
        }

        public Task<ResponseMetaData<IList<MinifiedDistributedTask>>> GetDistributedTasks(string parentTaskId)
        {
            // Not async: the helper's task is returned directly rather than awaited.
            return RunApiCallCustom<IList<DistributedTask20Dto>, IList<MinifiedDistributedTask>>(
                () => RestWebServiceExtensions.CreateGetRequest("tasks-api/api/v1/PreDistrTaskEditor/GetTaskDistribution/{0}", parentTaskId));
        }

        public async Task<ResponseMetaData<bool>> Delete(string id)
        {
            return await RunApiCallEmptyResponse(() => RestWebServiceExtensions.CreateDeleteRequest("tasks-api/api/v1/DistrTask/Delete/{0}", id));
        }

        public async Task<ResponseMetaData<BaseResponseDto<long?>>> RequestHelp(string taskId, RequestHelpModel model)
        {
            return await RunApiCallCustom<BaseResponseDto<long?>>(
                () => RestWebServiceExtensions.CreatePutRequest("api/distributedtasks/{0}/requesthelp", taskId).AddBody(model));
        }

        public async Task<ResponseMetaData<bool>> LinkStoreVisit(string id, string storeVisitId)
        {
            // The link DTO in the response is discarded; callers only learn success through the
            // bool built below, together with the original ApiStateData.
            var response = await RunApiCallCustom<BaseResponseDto<StoreVisitTasks.StoreVisitLinkDto>>(
                () => RestWebServiceExtensions.CreatePostRequest("api/storevisitdistributedtasks/{0}/linkstorevisit/{1}", id, storeVisitId));

            return new ResponseMetaData<bool>
            { ApiStateData = response.ApiStateData, Response = response.IsSuccess };
        }
    }
}
