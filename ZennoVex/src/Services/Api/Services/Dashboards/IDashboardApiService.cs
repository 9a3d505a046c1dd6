/*
 * Contract for dashboard calls: task and task department searches from an ElasticSearchRequest,
 * activated boards, dashboard options, the activity feed with its new-activity check and read
 * marking, and tools and tool categories.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Models.ActivityFeed;
using ZennoVex.Models.Dashboard.Tools;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.ElasticSearch;
using ZennoVex.Services.Api.Models.MobileDashboard;
using ZennoVex.Services.Api.Models.TaskViews;
using ZennoVex.Services.App.Models.Dashboards;

namespace ZennoVex.Services.Api.Services.Dashboards
{
    public interface IDashboardApiService : IApiService
	{

		/// <summary>
		/// Same input and result types as ITaskViewApiService.GetTasks.
		/// </summary>
		Task<ResponseMetaData<TaskViewResponse>> GetTasks(ElasticSearchRequest request);

		Task<ResponseMetaData<TaskDepartmentResponse>> GetTaskDepartments(ElasticSearchRequest request);

        Task<ResponseMetaData<IList<Board>>> GetActivatedBoardList();

        Task<ResponseMetaData<DashboardOptionsElasticResponse>> GetDashboardOptions();

        Task<ResponseMetaData<bool>> HasNewActivity();

        Task<ResponseMetaData<IList<ActivityFeedItemVm>>> LoadActivityItems();

        /// <summary>
        /// Marks one activity item by id, while MarkAllAsRead takes no id at all.
        /// </summary>
        Task<ResponseMetaData<bool>> MarkAsReadActivity(string id);

        Task<ResponseMetaData<bool>> MarkAllAsRead();

        Task<ResponseMetaData<IList<ToolVm>>> LoadTools(bool isActive);

        Task<ResponseMetaData<IList<ToolCategoryVm>>> LoadToolCategories();
    }
}
