/*
 * Declares the asynchronous queries behind the task lists for quick, advanced and recurring tasks.
 * It has three kinds of member: paged item lists, status or type statistics, and option lists for
 * filters. Most members take the display-options model of their list type, so a list, its
 * statistics and its filter options can be requested with the same options object. Every result is
 * wrapped in ResponseMetaData.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tasks.TaskLists;

namespace ZennoVex.Services.Api.Services.Tasks.TaskLists
{
	public interface ITaskListApiService : IApiService
	{
		/// <summary>
		/// Pages with skip and take and narrows the results with searchTerm. The advanced and
		/// recurring variants below follow the same pattern.
		/// </summary>
		Task<ResponseMetaData<IList<TaskListItem>>> GetQuickTasks(QuickTaskListDisplayOptions displayOptions,
												int skip,
												int take,
												string searchTerm);

		Task<ResponseMetaData<IList<TaskListItem>>> GetAdvancedTasks(AdvancedTaskListDisplayOptions displayOptions,
												int skip,
												int take,
												string searchTerm);

		Task<ResponseMetaData<IList<TaskListItem>>> GetRecurringTasks(RecurringTaskListDisplayOptions displayOptions,
															int skip,
															int take,
															string searchTerm);

		Task<ResponseMetaData<TasksStatistic>> GetTasksStatistic(string loginLocationId, string creatorId);

		Task<ResponseMetaData<AdvancedTasksStatusStatistic>> GetAdvancedTasksStatistic(AdvancedTaskListDisplayOptions displayOptions);

		Task<ResponseMetaData<RecurringTasksStatusesStatistic>> GetRecurringTasksStatistic(RecurringTaskListDisplayOptions displayOptions);

		/// <summary>
		/// Both parameters are optional: type defaults to QuickTaskType.All and assignedToUserId to
		/// the string "0".
		/// </summary>
		Task<ResponseMetaData<QuickTasksStatusStatistic>> GetQuickTasksStatistic(QuickTaskType type = QuickTaskType.All, string assignedToUserId = "0");

		/// <summary>
		/// Returns the assignees that can be offered as a filter for the advanced list under the
		/// given options, matched against searchTerm.
		/// </summary>
		Task<ResponseMetaData<IList<Assignee>>> GetAdvancedTaskListAssignToOptions(AdvancedTaskListDisplayOptions displayOptions,
																	string searchTerm);

		Task<ResponseMetaData<IList<Assignee>>> GetQuickTaskListAssignToOptions(QuickTaskListDisplayOptions displayOptions,
																		string searchTerm);

		Task<ResponseMetaData<IList<CorporateDepartment>>> GetAdvancedTaskListCorporateDepartmentOptions(AdvancedTaskListDisplayOptions displayOptions,
																									string searchTerm);

		Task<ResponseMetaData<IList<DistributionDepartment>>> GetAdvancedTaskListDistributionDepartmentOptions(AdvancedTaskListDisplayOptions displayOptions,
																										string searchTerm);

		Task<ResponseMetaData<IList<TaskCategory>>> GetAdvancedTaskListTaskCategoryOptions(AdvancedTaskListDisplayOptions displayOptions,
																			string searchTerm);

		Task<ResponseMetaData<QuickTaskListTypesStatistic>> GetQuickTaskListTaskTypesStatistic(QuickTaskListDisplayOptions displayOptions);

		Task<ResponseMetaData<AdvancedTaskListTypesStatistic>> GetAdvancedTaskListTaskTypesStatistic(AdvancedTaskListDisplayOptions displayOptions);

		Task<ResponseMetaData<IList<RecurringTaskListCategoryStatistic>>> GetRecurringTaskListTaskCategoriesStatistic(RecurringTaskListDisplayOptions displayOptions);

		Task<ResponseMetaData<QuickTaskListStatusesStatistic>> GetQuickTaskListTaskStatusesStatistic(QuickTaskListDisplayOptions displayOptions);

		Task<ResponseMetaData<IList<User>>> GetAdvancedTaskListOwnerOptions(AdvancedTaskListDisplayOptions displayOptions, string searchTerm);

		/// <summary>
		/// Unlike the other option lookups, this one takes only a search term and no display
		/// options.
		/// </summary>
		Task<ResponseMetaData<IList<Location>>> GetAdvancedTaskListLocationOptions(string searchTerm);
	}
}
