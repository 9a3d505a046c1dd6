/*
 * Contract for task view calls: listing views, checking a task against its view for an update,
 * flagging or unflagging a task, and loading tasks or their facets from an ElasticSearchRequest.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.ElasticSearch;
using ZennoVex.Services.Api.Models.TaskViews;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Models.TaskViews;

namespace ZennoVex.Services.Api.Services.TaskViews
{
	public interface ITaskViewApiService : IApiService
	{
		Task<ResponseMetaData<IList<TaskView>>> GetTaskViews();

		/// <summary>
		/// Takes the view together with the current task item and returns a UnifiedTask.
		/// </summary>
		Task<ResponseMetaData<UnifiedTask>> CheckTaskForUpdate(TaskView taskView, UnifiedTask taskItem);

		Task<ResponseMetaData<bool>> TaskToggleFlag(TaskViewTask task, bool isFlagged);

        Task<ResponseMetaData<TaskViewResponse>> GetTaskViewList();
		Task<ResponseMetaData<TaskViewResponse>> GetTasks(ElasticSearchRequest request);
		Task<ResponseMetaData<TaskViewResponse>> GetTasksFacets(ElasticSearchRequest request);
	}
}
