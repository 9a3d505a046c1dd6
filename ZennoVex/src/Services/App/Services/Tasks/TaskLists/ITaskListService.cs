/*
 * Declares the contract for the task list screens: paged, searchable lists for quick, advanced and
 * recurring tasks, status and type statistics, and searchable filter options for assignees,
 * departments, categories, owners and locations. Display options for each list kind follow the
 * same four-method pattern. An async Get loads them, Save persists them, a synchronous GetDefault
 * builds them without awaiting, and Reset restores them.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tasks.TaskLists;
using OnApiStateChangedDelegate = ZennoVex.Services.App.Services.OnApiStateChangedDelegate;

namespace ZennoVex.Services.App.Services.Tasks.TaskLists
{
    public interface ITaskListService : INetworkingService, Subscriptions.IApiStateHolder, Subscriptions.ISender<OnApiStateChangedDelegate>
    {
        /// <summary>
        /// skip and take page the results, for example skip 20 and take 10 for the third page of
        /// ten; searchTerm narrows the items. The other two list methods page the same way.
        /// </summary>
        Task<IList<TaskListItem>> GetQuickTasks(int skip, int take, string searchTerm);

        Task<IList<TaskListItem>> GetAdvancedTasks(int skip, int take, string searchTerm);

        Task<IList<TaskListItem>> GetReccuringTasks(int skip, int take, string searchTerm);

        Task<AdvancedTasksStatusStatistic> GetAdvancedTasksStatistic();

        Task<QuickTasksStatusStatistic> GetQuickTasksStatistic();

        Task<RecurringTasksStatusesStatistic> GetRecurringTasksStatistic();

        Task<AdvancedTaskListDisplayOptions> GetAdvancedTaskListDisplayOptions();

        Task SaveAdvancedTaskListDisplayOptions(AdvancedTaskListDisplayOptions displayingOptions);

        /// <summary>
        /// GetDefault methods are synchronous and return options directly, while Get, Save and
        /// Reset return tasks.
        /// </summary>
        AdvancedTaskListDisplayOptions GetDefaultAdvancedTaskListDisplayOptions();

        Task ResetAdvancedTaskListDisplayOptions();

        Task<RecurringTaskListDisplayOptions> GetRecurringTaskListDisplayOptions();

        Task SaveRecurringTaskListDisplayOptions(RecurringTaskListDisplayOptions displayingOptions);

        RecurringTaskListDisplayOptions GetDefaultRecurringTaskListDisplayOptions();

        Task ResetReccuringTaskListDisplayOptions();

        Task<QuickTaskListDisplayOptions> GetQuickTaskListDisplayOptions();

        Task SaveQuickTaskListDisplayOptions(QuickTaskListDisplayOptions displayingOptions);

        QuickTaskListDisplayOptions GetDefaultQuickTaskListDisplayOptions();

        Task ResetQuickTaskListDisplayOptions();

        /// <summary>
        /// Each option lookup takes a searchTerm and returns a list of that filter's item type.
        /// </summary>
        Task<IList<Assignee>> GetAdvancedTaskListAssignToOptions(string searchTerm);

        Task<IList<Assignee>> GetQuickTaskListAssignToOptions(string searchTerm);

        Task<IList<CorporateDepartment>> GetAdvancedTaskListCorporateDepartmentOptions(string searchTerm);

        Task<IList<DistributionDepartment>> GetAdvancedTaskListDistributionDepartmentOptions(string searchTerm);

        Task<IList<TaskCategory>> GetAdvancedTaskListTaskCategoryOptions(string searchTerm);

        Task<QuickTaskListStatusesStatistic> GetQuickTaskListTaskStatusesStatistic();

        Task<AdvancedTaskListTypesStatistic> GetAdvancedTaskTypesStatisticTask();

        Task<IList<RecurringTaskListCategoryStatistic>> GetRecurringTaskCategoriesStatisticTask();

        Task<QuickTaskListTypesStatistic> GetQuickTaskListTaskTypesStatistic();

        Task<IList<User>> GetAdvancedTaskListOwnerOptions(string searchTerm);

        Task<IList<Location>> GetAdvancedTaskListLocationOptions(string searchTerm);
    }
}
