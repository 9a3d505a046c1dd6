/*
 * Declares task view queries: faceted searching inherited from IElasticSearchBaseService, the list
 * of task views, task retrieval, flag toggling, choosing the active view and fetching a task's
 * current state.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.TaskViews;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Subscriptions;

namespace ZennoVex.Services.App.Services.TaskViews
{
    public interface ITaskViewService : IElasticSearchBaseService<TaskViewFacet, TaskViewOptions>, INetworkingService, IApiStateHolder, ISender<OnApiStateChangedDelegate>
    {
        Task<IList<TaskViewItem>> GetTaskViewList();

        Task<IList<TaskViewTask>> GetTasks();
        Task<bool> TaskToggleFlag(TaskViewTask task, bool isFlagged);
        Task<TaskViewOptions> SetActiveTaskView(string id);
        Task<TaskViewTask> GetActualState(string id);
    }
}
