/*
 * Builds the HTTP requests behind the task list screens and hands each one to the inherited
 * RunApiCall. The screens covered are the quick, advanced and recurring lists, their counters and
 * statistics, and the filter option lookups. Each public method passes a lambda that turns display
 * options, paging and search text into a request. RunApiCall is also given the response DTO type
 * and the app model type that the caller gets back inside ResponseMetaData. Unset filters go out
 * as 0 in request bodies and as "0" in URL segments, most enums travel as ordinals, and the class
 * declares no fields of its own.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Core;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Tasks.TaskLists;
using ZennoVex.Services.Api.Networking;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tasks.TaskLists;
using ZennoVex.Extensions;
using ZennoVex.Services.Api.Models.Common;

namespace ZennoVex.Services.Api.Services.Tasks.TaskLists
{
    /// <summary>
    /// The Api service for task lists.
    /// </summary>
    public class TaskListApiService : ApiService, ITaskListApiService
    {
        /// <summary>
        /// Pages the quick task list; skip and take go to the server unchanged, so paging is done
        /// server-side.
        /// </summary>
        public async Task<ResponseMetaData<IList<TaskListItem>>> GetQuickTasks(
            QuickTaskListDisplayOptions displayOptions,
            int skip,
            int take,
            string searchTerm)
        {
            // The response is read as a single QuickTasksListDto while the caller receives a list
            // of TaskListItem. The conversion between the two is left to RunApiCall.
            return await RunApiCall<QuickTasksListDto, IList<TaskListItem>>(
                () =>
                {
                    // Status and Type are read through .Value with no fallback, so both must be
                    // set. The other filters default to 0: with no AssignedTo chosen, AssignedTo
                    // is 0. IsDesc is true only for Order.Descending. A search of "  abc " becomes
                    // "abc", and a null search stays null.
                    var requestData = new TaskListRequestDto
                    {
                        Status = displayOptions.Status.Value.Ordinal(),
                        Type = displayOptions.Type.Value.Ordinal(),
                        AssignedTo = displayOptions.AssignedTo?.Id.ToLong() ?? 0,
                        OrderBy = displayOptions.Sorting.SortType.ToDescriptionString(),
                        IsDesc = displayOptions.Sorting.Order == Order.Descending,
                        Skip = skip,
                        Take = take,
                        Search = searchTerm?.Trim()
                    };

                    // Quick list filters travel in a PUT body rather than in the URL.
                    return "/tasks-api/api/v1/TaskList/GetQuickTaskList".CreatePutRequest()
                    .AddBody(requestData);
                });
        }

        /// <summary>
        /// Pages the advanced task list, which has the widest filter set: location, owner,
        /// assignee, departments and category.
        /// </summary>
        public async Task<ResponseMetaData<IList<TaskListItem>>> GetAdvancedTasks(
            AdvancedTaskListDisplayOptions displayOptions,
            int skip,
            int take,
            string searchTerm)
        {
            return await RunApiCall<IList<TaskListItemDto>, IList<TaskListItem>>(
                () =>
                {
                    // Status is fixed to AdvancedTaskStatus.AllMobile, so displayOptions.Status
                    // has no effect on this request. Every optional filter whose option is null is
                    // sent as 0. The chosen option's Id is converted with ToLong, so a choice with
                    // Id "42" is sent as 42.
                    var requestData = new TaskListRequestDto
                    {
                        Location = displayOptions.Location?.Id.ToLong() ?? 0,
                        Status = AdvancedTaskStatus.AllMobile.Ordinal(),
                        Type = displayOptions.Type.Value.Ordinal(),
                        Owner = displayOptions.Owner?.Id.ToLong() ?? 0,
                        AssignedTo = displayOptions.AssignedTo?.Id.ToLong() ?? 0,
                        AssignedToType = displayOptions.AssignedToType.Ordinal(),
                        CorpDepartment = displayOptions.CorporateDepartment?.Id.ToLong() ?? 0,
                        Department = displayOptions.DistributionDepartment?.Id.ToLong() ?? 0,
                        Category = displayOptions.Category?.Id.ToLong() ?? 0,
                        OrderBy = displayOptions.Sorting.SortType.ToDescriptionString(),
                        IsDesc = displayOptions.Sorting.Order == Order.Descending,
                        Skip = skip,
                        Take = take,
                        Search = searchTerm?.Trim()
                    };

                    // Like the quick list, the filters go in a PUT body; only the path differs.
                    return "/tasks-api/api/v1/TaskList/GetAdvancedTaskList".CreatePutRequest()
                        .AddBody(requestData);
                });
        }

        /// <summary>
        /// Pages recurring tasks through the /api/recurringtasks route, using a GET with query
        /// parameters instead of a body.
        /// </summary>
        public async Task<ResponseMetaData<IList<TaskListItem>>> GetRecurringTasks(
            RecurringTaskListDisplayOptions displayOptions,
             int skip,
            int take,
            string searchTerm)
        {
            return await RunApiCall<IList<TaskListRecurringItemDto>, IList<TaskListItem>>(
                () =>
                {

                    // The eight arguments fill {0} to {7} in order, so a new argument must be
                    // placed to match its placeholder. The category slot takes Category's Value,
                    // not its Id, and falls back to 0 when no category is chosen. With Descending
                    // order and no location, isDesc becomes True and locationId becomes 0.
                    return "/api/recurringtasks/taskslist/{0}?categoryId={1}&isDesc={2}&locationId={3}&orderBy={4}&searchTerm={5}&skip={6}&take={7}"
                        .CreateGetRequest(
                            displayOptions.Status.Value.Ordinal(),
                            displayOptions.Category?.Value.ToLong() ?? 0,
                            displayOptions.Sorting.Order == Order.Descending,
                            displayOptions.Location?.Id.ToLong() ?? 0,
                            displayOptions.Sorting.SortType.ToDescriptionString(),
                            searchTerm?.Trim(),
                            skip,
                            take);
                });
        }

        /// <summary>
        /// Fetches the tab counters for a login location and creator.
        /// </summary>
        public async Task<ResponseMetaData<TasksStatistic>> GetTasksStatistic(string loginLocationId, string creatorId)
        {
            // The middle path segment is always 0, so ids "12" and "7" produce a path ending in
            // /GetTabsCounters/12/0/7.
            return await RunApiCall<TasksStatisticDto, TasksStatistic>(
                () =>
                    "/tasks-api/api/v1/TaskList/GetTabsCounters/{0}/{1}/{2}"
                        .CreateGetRequestWithUrlPathParams(
                        loginLocationId,
                        0,
                        creatorId));
        }

        /// <summary>
        /// Returns per-status counts for the advanced list under the current filters.
        /// </summary>
        public async Task<ResponseMetaData<AdvancedTasksStatusStatistic>> GetAdvancedTasksStatistic(AdvancedTaskListDisplayOptions displayOptions)
        {
            // The seven segments are location, type, owner, assignee, corporate department,
            // distribution department and category. Status is not sent. Ids are passed as strings,
            // and "0" stands in for any filter left empty. The path ends with a trailing slash.
            return await RunApiCall<AdvancedTasksStatusStatisticDto, AdvancedTasksStatusStatistic>(
                () =>
                "/tasks-api/api/v1/TaskList/GetAdvancedTaskStatusesStatistic/{0}/{1}/{2}/{3}/{4}/{5}/{6}/"
                    .CreateGetRequestWithUrlPathParams(
                        displayOptions.Location?.Id ?? "0",
                        displayOptions.Type.Value.Ordinal(),
                        displayOptions.Owner?.Id ?? "0",
                        displayOptions.AssignedTo?.Id ?? "0",
                        displayOptions.CorporateDepartment?.Id ?? "0",
                        displayOptions.DistributionDepartment?.Id ?? "0",
                        displayOptions.Category?.Id ?? "0"));
        }

        /// <summary>
        /// Recurring statistics are filtered by location only; with no location chosen the request
        /// asks for locationId=0.
        /// </summary>
        public async Task<ResponseMetaData<RecurringTasksStatusesStatistic>> GetRecurringTasksStatistic(RecurringTaskListDisplayOptions displayOptions)
        {
            return await RunApiCall<RecurringTasksStatusesStatisticDto, RecurringTasksStatusesStatistic>(
                () =>
                    "/api/recurringtasks/statistics?locationId={0}"
                        .CreateGetRequest(
                        displayOptions.Location?.Id ?? "0"));
        }

        /// <summary>
        /// Both parameters have defaults, so a call with no arguments asks for all quick task types
        /// and "0" as the assignee.
        /// </summary>
        public async Task<ResponseMetaData<QuickTasksStatusStatistic>> GetQuickTasksStatistic(
            QuickTaskType type = QuickTaskType.All,
            string assignedToUserId = "0")
        {
            // The type goes into the path as OrdinalToString's text rather than as a number.
            return await RunApiCall<QuickTasksStatusStatisticDto, QuickTasksStatusStatistic>(
                () =>
                    "/tasks-api/api/v1/TaskList/GetQuickTaskStatusesStatistic/{0}/{1}"
                        .CreateGetRequestWithUrlPathParams(
                        type.OrdinalToString(),
                        assignedToUserId));
        }

        /// <summary>
        /// Lists the candidates for the advanced list's "assigned to" filter. The other active
        /// filters are sent along, but the current AssignedTo choice is not.
        /// </summary>
        public async Task<ResponseMetaData<IList<Assignee>>> GetAdvancedTaskListAssignToOptions(
             AdvancedTaskListDisplayOptions displayOptions,
             string searchTerm)
        {
            // The search term is trimmed, and a null, empty or all-blank term becomes a single
            // space, so the {7} slot is never empty. For example, null gives " " and " bob " gives
            // "bob".
            return await RunApiCall<IList<AssigneeDto>, IList<Assignee>>(
                () =>
                    "/tasks-api/api/v1/TaskList/GetAdvancedTaskListAssignedToItems/{0}/{1}/{2}/{3}/{4}/{5}/{6}?term={7}"
                        .CreateGetRequestWithUrlPathParams(
                            displayOptions.Location?.Id ?? "0",
                            displayOptions.Status.Value.Ordinal(),
                            displayOptions.Type.Value.Ordinal(),
                            displayOptions.Owner?.Id ?? "0",
                            displayOptions.CorporateDepartment?.Id ?? "0",
                            displayOptions.DistributionDepartment?.Id ?? "0",
                            displayOptions.Category?.Id ?? "0",
                            (!string.IsNullOrEmpty(searchTerm?.Trim()) ? searchTerm.Trim() : " ")));
        }

        /// <summary>
        /// Assignee candidates for the quick list are narrowed only by status, type and search
        /// text.
        /// </summary>
        public async Task<ResponseMetaData<IList<Assignee>>> GetQuickTaskListAssignToOptions(
             QuickTaskListDisplayOptions displayOptions,
             string searchTerm)
        {
            return await RunApiCall<IList<AssigneeDto>, IList<Assignee>>(
                () =>
                    "/tasks-api/api/v1/TaskList/GetQuickTaskListAssignedToItems/{0}/{1}?term={2}"
                        .CreateGetRequestWithUrlPathParams(
                            displayOptions.Status.Value.Ordinal(),
                            displayOptions.Type.Value.Ordinal(),
                            (!string.IsNullOrEmpty(searchTerm?.Trim()) ? searchTerm.Trim() : " ")));
        }

        /// <summary>
        /// Counts quick tasks per type for the current status and assignee; Type itself is not
        /// sent.
        /// </summary>
        public async Task<ResponseMetaData<QuickTaskListTypesStatistic>> GetQuickTaskListTaskTypesStatistic(
            QuickTaskListDisplayOptions displayOptions)
        {
            return await RunApiCall<QuickTaskListTypesStatisticDto, QuickTaskListTypesStatistic>(
                () =>
                    "/tasks-api/api/v1/TaskList/GetQuickTaskTypesStatistic/{0}/{1}"
                        .CreateGetRequestWithUrlPathParams(
                            displayOptions.Status.Value.Ordinal(),
                            displayOptions.AssignedTo?.Id ?? "0"));
        }

        /// <summary>
        /// Counts advanced tasks per type under every other filter. The type filter is left out,
        /// and status is sent in its place.
        /// </summary>
        public async Task<ResponseMetaData<AdvancedTaskListTypesStatistic>> GetAdvancedTaskListTaskTypesStatistic(
             AdvancedTaskListDisplayOptions displayOptions)
        {
            return await RunApiCall<AdvancedTaskListTypesStatisticDto, AdvancedTaskListTypesStatistic>(
                () =>
                    "/tasks-api/api/v1/TaskList/GetAdvancedTaskTypesStatistic/{0}/{1}/{2}/{3}/{4}/{5}/{6}"
                        .CreateGetRequestWithUrlPathParams(
                            displayOptions.Location?.Id ?? "0",
                            displayOptions.Status.Value.Ordinal(),
                            displayOptions.Owner?.Id ?? "0",
                            displayOptions.AssignedTo?.Id ?? "0",
                            displayOptions.CorporateDepartment?.Id ?? "0",
                            displayOptions.DistributionDepartment?.Id ?? "0",
                            displayOptions.Category?.Id ?? "0"));
        }

        /// <summary>
        /// Category counts for recurring tasks. Location and status are filled into the
        /// query-string placeholders.
        /// </summary>
        public async Task<ResponseMetaData<IList<RecurringTaskListCategoryStatistic>>> GetRecurringTaskListTaskCategoriesStatistic(
             RecurringTaskListDisplayOptions displayOptions)
        {
            return await RunApiCall<IList<RecurringTaskListCategoryStatisticDto>, IList<RecurringTaskListCategoryStatistic>>(
                () =>
                    "/api/recurringtasks/categories?locationId={0}&status={1}"
                        .CreateGetRequestWithUrlPathParams(
                            displayOptions.Location?.Id ?? "0",
                            displayOptions.Status.Value.Ordinal()));
        }

        /// <summary>
        /// Counts quick tasks per status for the current type and assignee. It calls the same
        /// endpoint as GetQuickTasksStatistic but reads the result into a different DTO.
        /// </summary>
        public async Task<ResponseMetaData<QuickTaskListStatusesStatistic>> GetQuickTaskListTaskStatusesStatistic(
            QuickTaskListDisplayOptions displayOptions)
        {
            return await RunApiCall<QuickTaskListStatusesStatisticDto, QuickTaskListStatusesStatistic>(
                () =>
                    "/tasks-api/api/v1/TaskList/GetQuickTaskStatusesStatistic/{0}/{1}"
                        .CreateGetRequestWithUrlPathParams(
                            displayOptions.Type.Value.Ordinal(),
                            displayOptions.AssignedTo?.Id ?? "0"));
        }

        /// <summary>
        /// Owner candidates for the advanced list. Every filter except Owner is sent, so the chosen
        /// owner does not narrow its own list.
        /// </summary>
        public async Task<ResponseMetaData<IList<User>>> GetAdvancedTaskListOwnerOptions(
               AdvancedTaskListDisplayOptions displayOptions,
               string searchTerm)
        {
            // Search handling matches the other option lookups: a blank or null term becomes a
            // single space.
            return await RunApiCall<IList<UserDto>, IList<User>>(
                () =>
                    "/tasks-api/api/v1/TaskList/GetAdvancedTaskOwners/{0}/{1}/{2}/{3}/{4}/{5}/{6}?term={7}"
                        .CreateGetRequestWithUrlPathParams(
                            displayOptions.Location?.Id ?? "0",
                            displayOptions.Status.Value.Ordinal(),
                            displayOptions.Type.Value.Ordinal(),
                            displayOptions.AssignedTo?.Id ?? "0",
                            displayOptions.CorporateDepartment?.Id ?? "0",
                            displayOptions.DistributionDepartment?.Id ?? "0",
                            displayOptions.Category?.Id ?? "0",
                            (!string.IsNullOrEmpty(searchTerm?.Trim()) ? searchTerm.Trim() : " ")));
        }

        /// <summary>
        /// Location choices depend only on the search text. It is passed without trimming and with
        /// no fallback, and the page size is fixed at 50.
        /// </summary>
        public async Task<ResponseMetaData<IList<Location>>> GetAdvancedTaskListLocationOptions(string searchTerm)
        {
            return await RunApiCall<IList<LocationDto>, IList<Location>>(
                () =>
                    "/api/locations/userreporting?forEdit=false&allowManageAlllocations=true&displayAllReportingLocationsOption=true&search={0}&take=50"
                        .CreateGetRequestWithUrlPathParams(
                            searchTerm));
        }

        /// <summary>
        /// Corporate department choices for the advanced list.
        /// </summary>
        public async Task<ResponseMetaData<IList<CorporateDepartment>>> GetAdvancedTaskListCorporateDepartmentOptions(
              AdvancedTaskListDisplayOptions displayOptions,
              string searchTerm)
        {
            // The seven segments are location, status, type, owner, assignee, corporate department
            // and category; the distribution department is not sent. A blank or null search
            // becomes a single space.
            return await RunApiCall<IList<CorporateDepartmentDto>, IList<CorporateDepartment>>(
                () =>
                    "/tasks-api/api/v1/TaskList/GetAdvancedTaskCorporateDepartments/{0}/{1}/{2}/{3}/{4}/{5}/{6}?term={7}"
                        .CreateGetRequestWithUrlPathParams(
                            displayOptions.Location?.Id ?? "0",
                            displayOptions.Status.Value.Ordinal(),
                            displayOptions.Type.Value.Ordinal(),
                            displayOptions.Owner?.Id ?? "0",
                            displayOptions.AssignedTo?.Id ?? "0",
                            displayOptions.CorporateDepartment?.Id ?? "0",
                            displayOptions.Category?.Id ?? "0",
                            (!string.IsNullOrEmpty(searchTerm?.Trim()) ? searchTerm?.Trim() : " ")));
        }

        /// <summary>
        /// Distribution department choices for the advanced list.
        /// </summary>
        public async Task<ResponseMetaData<IList<DistributionDepartment>>> GetAdvancedTaskListDistributionDepartmentOptions(
             AdvancedTaskListDisplayOptions displayOptions,
              string searchTerm)
        {
            // The seven segments are location, status, type, owner, assignee, distribution
            // department and category; the corporate department is not sent. A blank or null
            // search becomes a single space.
            return await RunApiCall<IList<DistributionDepartmentDto>, IList<DistributionDepartment>>(
                () =>
                    "/tasks-api/api/v1/TaskList/GetAdvancedTaskDepartments/{0}/{1}/{2}/{3}/{4}/{5}/{6}?term={7}"
                        .CreateGetRequestWithUrlPathParams(
                            displayOptions.Location?.Id ?? "0",
                            displayOptions.Status.Value.Ordinal(),
                            displayOptions.Type.Value.Ordinal(),
                            displayOptions.Owner?.Id ?? "0",
                            displayOptions.AssignedTo?.Id ?? "0",
                            displayOptions.DistributionDepartment?.Id ?? "0",
                            displayOptions.Category?.Id ?? "0",
                            (!string.IsNullOrEmpty(searchTerm?.Trim()) ? searchTerm?.Trim() : " ")));
        }

        /// <summary>
        /// Category choices for the advanced list. Every filter except Category is sent, so the
        /// chosen category does not narrow its own list.
        /// </summary>
        public async Task<ResponseMetaData<IList<TaskCategory>>> GetAdvancedTaskListTaskCategoryOptions(
              AdvancedTaskListDisplayOptions displayOptions,
              string searchTerm)
        {
            // The term is trimmed before the emptiness check, so "   " is sent as a single space
            // rather than as an empty segment.
            return await RunApiCall<IList<TaskCategoryDto>, IList<TaskCategory>>(
                () =>
                    "/tasks-api/api/v1/TaskList/GetAdvancedTaskCategories/{0}/{1}/{2}/{3}/{4}/{5}/{6}?term={7}"
                        .CreateGetRequestWithUrlPathParams(
                            displayOptions.Location?.Id ?? "0",
                            displayOptions.Status.Value.Ordinal(),
                            displayOptions.Type.Value.Ordinal(),
                            displayOptions.Owner?.Id ?? "0",
                            displayOptions.AssignedTo?.Id ?? "0",
                            displayOptions.CorporateDepartment?.Id ?? "0",
                            displayOptions.DistributionDepartment?.Id ?? "0",
                            (!string.IsNullOrEmpty(searchTerm?.Trim()) ? searchTerm?.Trim() : " ")));
        }

        /// <summary>
        /// Builds exactly the same request as GetTasksStatistic and reads the same DTO type.
        /// </summary>
        public async Task<ResponseMetaData<TasksStatistic>> GetTasksStatusStatistic(string loginLocationId, string creatorId)
        {
            // As in GetTasksStatistic, the middle segment is fixed at 0, between the location id
            // and the creator id.
            return await RunApiCall<TasksStatisticDto, TasksStatistic>(
                () =>
                    "/tasks-api/api/v1/TaskList/GetTabsCounters/{0}/{1}/{2}"
                        .CreateGetRequestWithUrlPathParams(
                        loginLocationId,
                        0,
                        creatorId));
        }
    }
}
