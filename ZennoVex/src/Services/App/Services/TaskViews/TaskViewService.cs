/*
 * Builds task view lists and task queries against an Elasticsearch-style API, keeping the user's
 * display options in stored settings. GetTaskViewList reads the "taskViews" facet for the
 * selectable views. When no view is active yet, it also chooses the preselected view and seeds the
 * default facets. GetTasks, GetActualState and UpdateOptions turn the stored options into a
 * request through OptionsToElasticRequest, which adds the view filter, the archive date range and
 * the sort keys. Facets returned by the API are written back into the stored options through
 * UpdateFacets.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models.ElasticSearch;
using ZennoVex.Services.Api.Models.TaskViews;
using ZennoVex.Services.Api.Services;
using ZennoVex.Services.Api.Services.TaskViews;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.TaskViews;
using ZennoVex.Services.App.Services.Common;

namespace ZennoVex.Services.App.Services.TaskViews
{
    internal class TaskViewService : ElasticSearchBaseService<TaskViewFacet, TaskViewOptions>, ITaskViewService
    {
        /// <summary>
        /// Hides the base property with the task-view-specific interface; the cast throws
        /// InvalidCastException if the injected service does not implement ITaskViewApiService.
        /// </summary>
        protected new ITaskViewApiService ApiService => (ITaskViewApiService) base.ApiService;

        public TaskViewService(IApiService apiService) : base(apiService)
        {
            // Key the base class uses for this service's display options.
            SettingKey = "TASK_VIEW_DISPLAY_OPTIONS";
        }

        public async Task<IList<TaskViewItem>> GetTaskViewList()
        {
            var response =
                await CallApiAsync(async () => await ApiService.GetTaskViewList(), showErrorDialog: true);
            // A null response gives null, not an empty list, so callers must handle both.
            if (response == null)
            {
                return null;
            }

            var taskViewFacet = response.Facets?.FirstOrDefault(x => x.Id == "taskViews");
            if (taskViewFacet?.Values == null)
            {
                return null;
            }

            // Mapping is skipped and items is null when ApiMapper is null.
            var items = ApiMapper?.Map<IList<TaskViewElasticFacetValueDto>, IList<TaskViewItem>>(taskViewFacet.Values);

            var options = await GetOptions();
            // First-use initialisation runs only when options exist but no view is active. If the
            // facet has no preselected value, the view stays unset, yet the default facets are
            // still seeded and the options reset.
            if (options != null && string.IsNullOrWhiteSpace(options.ActiveTaskViewId))
            {
                if (!string.IsNullOrWhiteSpace(taskViewFacet.PreselectedValue))
                {
                    options = await SetActiveTaskView(taskViewFacet.PreselectedValue);
                }

                // Default facets are assigned after SetActiveTaskView, because that call clears
                // them when the view changes.
                options.DefaultFacets =
                    ApiMapper?.Map<IList<TaskViewFacetDto>, IList<TaskViewFacet>>(response.Facets);
                await ResetOptions(options);
            }

            return items;
        }

        public async Task<IList<ZennoVex.Services.App.Models.Tasks.TaskViewTask>> GetTasks()
        {
            var options = await GetOptions();
            // Results are mapped only when present; a response without Results yields null even if
            // it carries facets.
            var response = await CallApiAsync(async () => await ApiService.GetTasks(OptionsToElasticRequest(options)),
                showErrorDialog: true);
            if (response?.Results == null)
            {
                return null;
            }

            if (response.Facets != null)
            {
                var facets = ApiMapper.Map<IList<TaskViewFacetDto>, IList<TaskViewFacet>>(response.Facets);
                // Refreshes the stored facets from the same response so they match the returned
                // tasks.
                await UpdateFacets(options, facets);
            }

            return ApiMapper.Map<IList<Api.Models.TaskViews.TaskViewTaskItemDto>, IList<ZennoVex.Services.App.Models.Tasks.TaskViewTask>>(response.Results);
        }

        public async Task<bool> TaskToggleFlag(ZennoVex.Services.App.Models.Tasks.TaskViewTask task, bool isFlagged)
        {
            // A null task returns false without calling the API.
            if (task == null)
            {
                return false;
            }

            return await CallApiAsync(async () => await ApiService.TaskToggleFlag(task, isFlagged), showErrorDialog: true);
        }

        public async Task<TaskViewOptions> SetActiveTaskView(string id)
        {
            var options = await GetOptions();
            // Selecting the already active view is a no-op and saves nothing. A different view
            // drops both facet lists, since they were built for the previous view.
            if (options.ActiveTaskViewId != id)
            {
                options.ActiveTaskViewId = id;
                options.DefaultFacets = new List<TaskViewFacet>();
                options.FetchFacets = new List<TaskViewFacet>();
                await SaveOptions(options);
            }

            return options;
        }

        public async Task<ZennoVex.Services.App.Models.Tasks.TaskViewTask> GetActualState(string id)
        {
            var options = await GetOptions();
            // Reruns the full current query and picks the task by id, so a task excluded by the
            // current filters is not found.
            var response = await CallApiAsync(async () => await ApiService.GetTasks(OptionsToElasticRequest(options)),
                showErrorDialog: true);
            if (response?.Results == null)
            {
                return null;
            }

            var task = response.Results.FirstOrDefault(x => x.Id == id);
            return ApiMapper.Map<Api.Models.TaskViews.TaskViewTaskItemDto, ZennoVex.Services.App.Models.Tasks.TaskViewTask>(task);
        }

        public override async Task<TaskViewOptions> ResetOptions(TaskViewOptions options = null)
        {
            // After the base reset, sorting is forced to due date ascending. A preselected
            // "duedate" value from the default facets becomes the active due-date filter.
            options = await base.ResetOptions(options);
            options.Sorting.SortType = TaskSortingType.DueDate;
            options.Sorting.Order = Order.Ascending;
            var dueDate = options.DefaultFacets.FirstOrDefault(x => x.Id == "duedate");
            if (dueDate?.Values != null && !string.IsNullOrWhiteSpace(dueDate.PreselectedValue))
            {
                options.SetValueFilter("duedate", dueDate.PreselectedValue);
            }

            await SaveOptions(options);
            return options;
        }

        public override async Task UpdateOptions()
        {
            var options = await GetOptions();
            // Requests facets only, without task results, and updates the stored options from
            // them.
            var response = await CallApiAsync(async () => await ApiService.GetTasksFacets(OptionsToElasticRequest(options)),
                showErrorDialog: true);
            if (response?.Facets != null)
            {
                var facets = ApiMapper.Map<IList<TaskViewFacetDto>, IList<TaskViewFacet>>(response.Facets);
                await UpdateFacets(options, facets);
            }
        }

        protected new ElasticSearchRequest OptionsToElasticRequest(TaskViewOptions options)
        {
            var request = base.OptionsToElasticRequest(options);
            RemoveLoginLocation(request);

            // Add task view filter
            if (request.ValueFilters.FirstOrDefault(x => x.FieldName == "taskViews") == null)
            {
                request.ValueFilters.Add(new FacetValueFilterDto {FieldName = "taskViews", Values = new[] {options.ActiveTaskViewId}});
            }

            // The "archive" due-date filter adds an endDate range from the start day at 00:00 to
            // the end day at 23:59. SpecifyKind marks both values as UTC without shifting them.
            if (options.ValueFilters?.FirstOrDefault(x => x.FieldName == "duedate")?.Values?.FirstOrDefault(x => x == "archive") != null)
            {
                request.RangeFilters.Add(new FacetRangeFilterDateTime
                {
                    FieldName = "endDate",
                    GreaterThanOrEqual = System.DateTime.SpecifyKind(
                        options.ArchiveStartDate.Date,
                        System.DateTimeKind.Utc),
                    LessThanOrEqual = System.DateTime.SpecifyKind(options.ArchiveEndDate.Date.AddDays(1).AddMinutes(-1),
                        System.DateTimeKind.Utc)
                });
            }

            // criticalPriority descending is always the first sort key, so critical tasks lead
            // whatever ordering follows.
            request.Sorts.Add(new FacetValueSort
            {
                FieldName = "criticalPriority",
                Order = "desc"
            });

            // Add sorting
            if (options.ValueFilters?.FirstOrDefault(x => x.FieldName == "duedate")?.Values?.FirstOrDefault(x => x == "upcoming") != null)
            {
                request.Sorts.Add(new FacetValueSort
                {
                    FieldName = "endDate",
                    Order = "asc"
                });
                return request;
            }

            // Sort types not listed here add no key after criticalPriority.
            switch (options.Sorting.SortType)
            {
                case TaskSortingType.DueDate:
                    request.Sorts.Add(new FacetValueSort
                    {
                        FieldName = "endDate",
                        Order = options.Sorting.Order == Order.Ascending ? "asc" : "desc"
                    });
                    break;
                case TaskSortingType.WorkEffort:
                    request.Sorts.Add(new FacetValueSort
                    {
                        FieldName = "taskWorkEffortMinutes",
                        Order = options.Sorting.Order == Order.Ascending ? "asc" : "desc"
                    });
                    break;
                case TaskSortingType.Priority:
                    request.Sorts.Add(new FacetValueSort
                    {
                        FieldName = "priorityId",
                        Order = options.Sorting.Order == Order.Ascending ? "asc" : "desc"
                    });
                    break;
            }

            return request;
        }
    }
}
