/*
 * Wraps the mobile dashboard, activity notification and org tools endpoints in typed async calls
 * on the shared ApiService runners. The task view search calls POST an ElasticSearchRequest with
 * SetCancelable(false) and return the runner's result as is. The board and tool category lists
 * name a DTO list and a model list as type arguments. The notification and tools calls instead
 * build a new ResponseMetaData by hand, copying ApiStateData across unchanged and deriving
 * Response from the DTO, so a missing body becomes false or a null handed to the mapper.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Extensions;
using ZennoVex.Models.ActivityFeed;
using ZennoVex.Models.Dashboard.Tools;
using ZennoVex.Services.Api.Core;
using ZennoVex.Services.Api.Extensions;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Activity;
using ZennoVex.Services.Api.Models.ElasticSearch;
using ZennoVex.Services.Api.Models.MobileDashboard;
using ZennoVex.Services.Api.Models.TaskViews;
using ZennoVex.Services.Api.Networking;
using ZennoVex.Services.App.Models.Dashboards;

namespace ZennoVex.Services.Api.Services.Dashboards
{
    internal class DashboardApiService : ApiService, IDashboardApiService
    {
        #region Public

        public async Task<ResponseMetaData<TaskViewResponse>> GetTasks(ElasticSearchRequest request)
        {
            // Posts the caller's search criteria to the mobile dashboard task view search.
            return await RunApiCallCustom<TaskViewResponse>(() => RestWebServiceExtensions.CreatePostRequest("searchapi/taskviews/mobiledashboard").SetCancelable(false).AddBody(request));
        }

        public async Task<ResponseMetaData<TaskDepartmentResponse>> GetTaskDepartments(ElasticSearchRequest request)
        {
            // Same search body as GetTasks, sent to the departments variant of the route.
            return await RunApiCallCustom<TaskDepartmentResponse>(() => RestWebServiceExtensions.CreatePostRequest("searchapi/taskviews/mobiledashboard/departments").SetCancelable(false).AddBody(request));
        }

        public async Task<ResponseMetaData<IList<Board>>> GetActivatedBoardList()
        {
            return await RunApiCall<IList<BoardDto>, IList<Board>>(() => RestWebServiceExtensions.CreateGetRequest("api/mobiledashboard/list/activedashboards"));
        }

        public async Task<ResponseMetaData<DashboardOptionsElasticResponse>> GetDashboardOptions()
        {
            // Requests the facet options with a freshly constructed ElasticSearchRequest carrying
            // only its default values, so no caller criteria narrow the facets.
            return await RunApiCallCustom<DashboardOptionsElasticResponse>(() => RestWebServiceExtensions.CreatePostRequest("searchapi/taskviews/mobiledashboard/facets").SetCancelable(false).AddBody(new ElasticSearchRequest()));
        }

        public async Task<ResponseMetaData<bool>> HasNewActivity()
        {
            var countResponse = await RunApiCall<ActivityNotificationCountDto>(() => RestWebServiceExtensions.CreateGetRequest("api/notifications/mobile/count"));

            return new ResponseMetaData<bool>
            {
                ApiStateData = countResponse.ApiStateData,
                Response = countResponse.Response?.NewCount > 0
            };
        }

        public async Task<ResponseMetaData<IList<ActivityFeedItemVm>>> LoadActivityItems()
        {
            var activitiesResponse = await RunApiCall<ActivityNotifications>(() => RestWebServiceExtensions.CreateGetRequest("api/notifications/mobile/all"));

            return new ResponseMetaData<IList<ActivityFeedItemVm>>
            {
                ApiStateData = activitiesResponse.ApiStateData,
                Response = Mapper.Map<IList<ActivityItemDto>, IList<ActivityFeedItemVm>>(activitiesResponse.Response?.ActivityItems)
            };
        }

        public async Task<ResponseMetaData<bool>> MarkAsReadActivity(string id)
        {
            var readResponse = await RunApiCall<string>(() => RestWebServiceExtensions.CreatePutRequest("api/notifications/mobile/{0}/isread", id));

            return new ResponseMetaData<bool>
            {
                ApiStateData = readResponse.ApiStateData,
                Response = string.Compare(readResponse?.Response, "ok", StringComparison.OrdinalIgnoreCase) == 0
            };
        }

        public async Task<ResponseMetaData<bool>> MarkAllAsRead()
        {
            // Same "ok" check as MarkAsReadActivity, but the PUT carries no id and targets every
            // notification at once.
            var readResponse = await RunApiCall<string>(() => RestWebServiceExtensions.CreatePutRequest("api/notifications/mobile/isreadall"));

            return new ResponseMetaData<bool>
            {
                ApiStateData = readResponse.ApiStateData,
                Response = string.Compare(readResponse?.Response, "ok", StringComparison.OrdinalIgnoreCase) == 0
            };
        }

        public async Task<ResponseMetaData<IList<ToolVm>>> LoadTools(bool isActive)
        {
            // Only isActive comes from the caller; the keyword is passed as null, and skip, take
            // and categoryId as 0.
            var toolsResponse = await RunApiCall<OrgToolsListDto>(() => RestWebServiceExtensions.CreateGetRequest("api/orgtools/filteredlist?isactive={0}&searchkeyword={1}&skip={2}&take={3}&categoryId=0", isActive, null, 0, 0));

            return new ResponseMetaData<IList<ToolVm>>
            {
                ApiStateData = toolsResponse.ApiStateData,
                Response = Mapper.Map<IList<OrgToolDto>, IList<ToolVm>>(toolsResponse.Response?.Tools)
            };
        }

        public async Task<ResponseMetaData<IList<ToolCategoryVm>>> LoadToolCategories()
        {
            // Returns the category list mapped element by element into view models by the runner's
            // two type arguments.
            return await RunApiCall<IList<OrgToolCategoryDto>, IList<ToolCategoryVm>>(() => RestWebServiceExtensions.CreateGetRequest("api/orgtools/categories/list"));
        }
        #endregion Public
    }
}
