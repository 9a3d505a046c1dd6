/*
 * Wraps the task-view HTTP endpoints as async calls built on the ApiService base helpers. Each
 * method builds its request with RestWebServiceExtensions inside a lambda and hands that lambda to
 * RunApiCall, RunApiCallEmptyResponse or RunApiCallCustom, getting back a ResponseMetaData around
 * the result. The api/taskviews routes serve listing, single-item checks and flag changes. The
 * searchapi routes take an ElasticSearchRequest body for listing, search and facets. The class
 * keeps no state of its own between calls.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Core;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.ElasticSearch;
using ZennoVex.Services.Api.Models.TaskView;
using ZennoVex.Services.Api.Models.TaskViews;
using ZennoVex.Services.Api.Networking;
using ZennoVex.Services.App.Models.TaskViews;
using ZennoVex.Services.App.Models.Tasks;
using TaskView = ZennoVex.Services.App.Models.TaskViews.TaskView;
using TaskViewResponse = ZennoVex.Services.Api.Models.TaskViews.TaskViewResponse;

namespace ZennoVex.Services.Api.Services.TaskViews
{
    internal class TaskViewApiService : ApiService, ITaskViewApiService
    {
        #region Methods

        /// <summary>
        /// Get task view list
        /// </summary>
        /// <returns>Response MetaData</returns>
        public async Task<ResponseMetaData<IList<TaskView>>> GetTaskViews()
        {
            // The first type argument is the payload type of the response and the second is the
            // result type returned to the caller; the {0} placeholder is filled with the literal
            // 0.
            return await RunApiCall<IList<TaskViewDto>, IList<TaskView>>(
                        () => RestWebServiceExtensions.CreateGetRequest(
                            "api/taskviews/byshow?viewShow={0}",
                            0));
        }

        public async Task<ResponseMetaData<UnifiedTask>> CheckTaskForUpdate(TaskView taskView, UnifiedTask taskItem)
        {
            // The placeholders are filled in order with the item type cast to int, the parent id
            // and the task id, and the request body is the task view mapped to TaskViewDto.
            return await RunApiCall<TaskViewTaskDto, UnifiedTask>(
                        () => RestWebServiceExtensions.CreatePostRequest("api/taskviews/item?itemType={0}&parentId={1}&taskId={2}", (int)taskItem.ItemType, taskItem.ParentId, taskItem.TaskId)
                            .SetCancelable(true)
                            .AddBody(Mapper.Map<TaskView, TaskViewDto>(taskView)));
        }

        /// <summary>
        /// ToggleFlag
        /// </summary>
        /// <param name="task">Task</param>
        /// <param name="isFlagged">Is flagged</param>
        /// <returns>Update result</returns>
        public async Task<ResponseMetaData<bool>> TaskToggleFlag(TaskViewTask task, bool isFlagged)
        {
            // The request shape is a list of tasks with one shared IsFlagged value, so a single
            // task is wrapped in a one-element list.
            var dataContent = new TaskFlagStatusDto
            {
                TaskFlagStatuses = new List<TaskFlagStatusInfoDto>()
                {
                    new TaskFlagStatusInfoDto
                    {
                        Id=  task.Id,
                        IsCorporate = task.IsCorporate
                    }
                },
                IsFlagged = isFlagged,
            };

            // No response body is read; the bool result comes from the empty-response helper.
            return await RunApiCallEmptyResponse(() => RestWebServiceExtensions.CreatePostRequest("api/taskviews/changeflag")
                .AddBody(dataContent));
        }

        /// <summary>
        /// Gets the task view list.
        /// </summary>
        /// <returns>The task view list.</returns>
        public async Task<ResponseMetaData<TaskViewResponse>> GetTaskViewList()
        {
            // Sends a newly constructed ElasticSearchRequest, so the search uses that type's
            // default values; unlike CheckTaskForUpdate, this call is not cancelable.
            return await RunApiCallCustom<TaskViewResponse>(() => RestWebServiceExtensions.CreatePostRequest("searchapi/taskviews").SetCancelable(false).AddBody(new ElasticSearchRequest()));
        }

        public async Task<ResponseMetaData<TaskViewResponse>> GetTasks(ElasticSearchRequest request)
        {
            // Uses the same route as GetTaskViewList but sends the caller's request as the body.
            return await RunApiCallCustom<TaskViewResponse>(() => RestWebServiceExtensions.CreatePostRequest("searchapi/taskviews").SetCancelable(false).AddBody(request));
        }

        public async Task<ResponseMetaData<TaskViewResponse>> GetTasksFacets(ElasticSearchRequest request)
        {
            // Sends the same kind of request body to the facets sub-route and reads the response
            // as TaskViewResponse.
            return await RunApiCallCustom<TaskViewResponse>(() => RestWebServiceExtensions.CreatePostRequest("searchapi/taskviews/facets").SetCancelable(false).AddBody(request));
        }

        #endregion

    }
}
