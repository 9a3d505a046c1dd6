/*
 * Declares the dashboard contract: faceted task-view queries inherited from
 * IElasticSearchBaseService with TaskViewFacet and TaskViewOptions, plus task, department and
 * board lists, activity feed reads and read marks, and tool catalogues.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Models.ActivityFeed;
using ZennoVex.Models.Dashboard.Tools;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Dashboards;
using ZennoVex.Services.App.Models.TaskViews;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Subscriptions;

namespace ZennoVex.Services.App.Services.Dashboards
{
    public interface IDashboardService : IElasticSearchBaseService<TaskViewFacet, TaskViewOptions>,
        INetworkingService, IApiStateHolder, ISender<OnApiStateChangedDelegate>
    {
        Location ActiveLocation { get; set; }

        Task<IList<TaskViewTask>> GetTasks();

        Task<IList<TaskDepartment>> GetTaskDepartments();
        Task<IList<Board>> GetBoardList();
        /// <summary>
        /// Synchronous, unlike most members here, so it returns its list directly; isFlagged
        /// defaults to false.
        /// </summary>
        IList<TaskViewItem> GetTaskViewForTaskBoard(TaskViewTypes taskViewType, bool isFlagged = false);
        IList<ElasticFacetValue> GetDueOptionForTaskBoard();
        /// <summary>
        /// Paired with GetActiveTaskView; both are keyed by a TaskViewTypes value and both are
        /// synchronous.
        /// </summary>
        void SetActiveTaskView(TaskViewTypes taskViewType, string id);
        string GetActiveTaskView(TaskViewTypes taskViewType);
        Task<bool> HasNewActivity();
        Task<IList<ActivityFeedItemVm>> LoadActivityItems();
        Task<bool> MarkAsReadActivity(string id);
        Task<bool> MarkAllRead();
        Task<IList<ToolVm>> LoadTools(bool isActive);
        Task<IList<ToolCategoryVm>> LoadToolCategories();
    }
}
