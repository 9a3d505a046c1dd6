/*
 * Serves the mobile dashboard: task and department lists come from search requests built from the
 * saved options, and any facets in the response are written back into those options. GetBoardList
 * fetches the enabled boards, or five defaults when the server returns none. It drops boards the
 * organization's task module or the user's permissions rule out, then reloads the per-board task
 * views and due-date choices into private fields. GetTaskViewForTaskBoard,
 * GetDueOptionForTaskBoard and GetActiveTaskView only read that cached state, so they return empty
 * results until GetBoardList has run. The activity feed and tools methods pass straight through to
 * the API service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Threading.Tasks;
using Acr.UserDialogs;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.ActivityFeed;
using ZennoVex.Models.Dashboard.Tools;
using ZennoVex.Resources;
using ZennoVex.Services.Api.Models.ElasticSearch;
using ZennoVex.Services.Api.Models.MobileDashboard;
using ZennoVex.Services.Api.Models.TaskViews;
using ZennoVex.Services.Api.Services;
using ZennoVex.Services.Api.Services.Dashboards;
using ZennoVex.Services.App.Models;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Dashboards;
using ZennoVex.Services.App.Models.TaskViews;
using ZennoVex.Services.App.Models.UserProfile;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.TaskViews;
using ZennoVex.Services.Data.Repositories;
using ZennoVex.Services.Utilities;
using ZennoVex.Services.Utilities.Permissions;
using Splat;
using AutoMapper;

namespace ZennoVex.Services.App.Services.Dashboards
{
    internal class DashboardService : ElasticSearchBaseService<TaskViewFacet, TaskViewOptions>, IDashboardService
    {
        #region Properties
        /// <summary>
        /// Reinterprets the base API service as the dashboard API; the explicit cast throws
        /// InvalidCastException if the instance given to the constructor does not implement
        /// IDashboardApiService.
        /// </summary>
        protected new IDashboardApiService ApiService => (IDashboardApiService)base.ApiService;
        /// <summary>
        /// Resolved from the Splat locator on every access rather than cached.
        /// </summary>
        private ITaskViewService TaskViewService => Splat.Locator.Current.GetService<ITaskViewService>();
        private IPermissionService PermissionService => Splat.Locator.Current.GetService<IPermissionService>();
        public Location ActiveLocation
        {
            // Filled lazily from the profile's login location whenever it is null, so after
            // ClearOptions sets it to null the next read re-derives it; it stays null while the
            // profile is null.
            get => _activeLocation ??= UserProfileService.Profile?.LoginLocation;
            set => _activeLocation = value;
        }
        #endregion

        #region Private properties
        /// <summary>
        /// Due-date choices from the "mobileduedate" facet, replaced on each LoadDashboardOptions.
        /// </summary>
        private IList<ElasticFacetValue> _duesForDashboard = new List<ElasticFacetValue>();
        /// <summary>
        /// Task views per board type, rebuilt by LoadDashboardOptions.
        /// </summary>
        private Dictionary<TaskViewTypes, IList<TaskViewItem>> _dashboardTaskViews = new Dictionary<TaskViewTypes, IList<TaskViewItem>>();
        /// <summary>
        /// Selected task view id per board type; unlike the other caches, it survives a reload
        /// while the id is still offered.
        /// </summary>
        private Dictionary<TaskViewTypes, string> _activeTaskView = new Dictionary<TaskViewTypes, string>();
        private Location _activeLocation = null;
        #endregion

        public DashboardService(IApiService apiService) : base(apiService)
        {
            ActiveLocation = UserProfileService.Profile?.LoginLocation;
            // Key under which the base class stores this service's display options.
            SettingKey = "DASHBOARD_DISPLAY_OPTIONS";
        }


        #region Public Methods
        public async Task<IList<ZennoVex.Services.App.Models.Tasks.TaskViewTask>> GetTasks()
        {
            var options = await GetOptions();
            var response = await CallApiAsync(async () =>
            {
                // The request is built by this class's OptionsToElasticRequest, which adds the
                // active task view filter.
                return await ApiService.GetTasks(OptionsToElasticRequest(options));
            }, null, true);

            // With no results the method returns null and ignores any facets in the response.
            if (response?.Results == null) return null;
            if (response.Facets != null)
            {
                var facets = ((IMapperBase)ApiMapper).Map<IList<TaskViewFacetDto>, IList<TaskViewFacet>>(response.Facets);
                // Facets are mapped to app models and merged into the saved options before the
                // tasks are returned.
                await UpdateFacets(options, facets);
            }

            return ((IMapperBase)ApiMapper).Map<IList<TaskViewTaskItemDto>, IList<ZennoVex.Services.App.Models.Tasks.TaskViewTask>>(response.Results);

        }

        public async Task<IList<TaskDepartment>> GetTaskDepartments()
        {
            var options = await GetOptions();
            var response = await CallApiAsync(async () =>
            {
                // Same flow as GetTasks, differing only in the endpoint and the result type.
                return await ApiService.GetTaskDepartments(OptionsToElasticRequest(options));
            }, null, true);

            if (response?.Results == null) return null;
            if (response.Facets != null)
            {
                var facets = ((IMapperBase)ApiMapper).Map<IList<TaskViewFacetDto>, IList<TaskViewFacet>>(response.Facets);
                await UpdateFacets(options, facets);
            }
            return ((IMapperBase)ApiMapper).Map<IList<TaskDepartmentDto>, IList<TaskDepartment>>(response.Results);
        }


        public async Task<IList<Board>> GetBoardList()
        {
            // Order matters: fetch, then filter by permissions, then load options; options are
            // loaded even when filtering leaves no boards.
            var boards = await GetActivatedBoardList();

            //Modules turn off case
            boards = CheckBoardsAvailability(boards);

            await LoadDashboardOptions();

            return boards;

        }

        private async Task<IList<Board>> GetActivatedBoardList()
        {
            var boards = await CallApiAsync(async () =>
            {
                return await ApiService.GetActivatedBoardList();
            }, null, true);

            if (boards == null || boards.Count == 0)
            {
                // Fallback when the server returns null or an empty list, covering the five known
                // board types with sort orders 0 to 4.
                boards = new List<Board>()
                {
                    new Board {BoardType = DashboardBoards.MyTasks,SortOrder = 0},
                    new Board {BoardType = DashboardBoards.LocationTasks,SortOrder = 1},
                    new Board {BoardType = DashboardBoards.ReportingLocations,SortOrder = 2},
                    new Board {BoardType = DashboardBoards.DepartmentTasks,SortOrder = 3},
                    new Board{BoardType = DashboardBoards.OrganizationTools,SortOrder = 4}
                };
            }
            // Sorting into a new List also gives CheckBoardsAvailability a list it can Remove
            // from.
            boards = boards.OrderBy(x => x.SortOrder).ToList();

            return boards;
        }

        private IList<Board> CheckBoardsAvailability(IList<Board> boards)
        {
            // Without a profile or organization every board is dropped, OrganizationTools
            // included.
            if (UserProfileService.Profile == null || UserProfileService.Profile.Organization == null)
                return new List<ZennoVex.Services.App.Models.Dashboards.Board>();

            // Because && binds tighter than ||, MyTasks is removed if the task module is off or
            // the user lacks both UT900 and UT910; holding either one keeps it.
            if (!UserProfileService.Profile.Organization.MobileModulesSettings.IsTaskOn ||
                !PermissionService.HasUT900Permission() &&
                !PermissionService.HasUT910Permission())
            {
                var myTasksItem = boards.FirstOrDefault(x => x.BoardType == DashboardBoards.MyTasks);
                if (myTasksItem != null) boards.Remove(myTasksItem);
            }

            // LocationTasks needs the task module, UT900 and UT1300, plus at least one of P1301,
            // P1302 or P1303.
            if (!UserProfileService.Profile.Organization.MobileModulesSettings.IsTaskOn ||
                !PermissionService.HasUT900Permission() || !PermissionService.HasUT1300Permission() ||
                !PermissionService.HasP1301Permission() && !PermissionService.HasP1302Permission() &&
                !PermissionService.HasP1303Permission())
            {
                var locationTasksItem = boards.FirstOrDefault(x => x.BoardType == DashboardBoards.LocationTasks);
                if (locationTasksItem != null) boards.Remove(locationTasksItem);
            }

            // ReportingLocations has the same rule as LocationTasks, but only P1301 or P1302 count
            // as the extra permission.
            if (!UserProfileService.Profile.Organization.MobileModulesSettings.IsTaskOn ||
                !PermissionService.HasUT900Permission() || !PermissionService.HasUT1300Permission() ||
                !PermissionService.HasP1301Permission() && !PermissionService.HasP1302Permission())
            {
                var reportingLocationsItem = boards.FirstOrDefault(x => x.BoardType == DashboardBoards.ReportingLocations);
                if (reportingLocationsItem != null) boards.Remove(reportingLocationsItem);
            }

            // DepartmentTasks is kept only when the task module is on and the user has UT900,
            // UT1300 and P1304 but not P1303; for example, a user holding both P1303 and P1304
            // loses this board.
            if (!UserProfileService.Profile.Organization.MobileModulesSettings.IsTaskOn ||
                !PermissionService.HasUT900Permission() || !PermissionService.HasUT1300Permission() ||
                PermissionService.HasP1303Permission() || !PermissionService.HasP1304Permission())
            {
                var myTasksItem = boards.FirstOrDefault(x => x.BoardType == DashboardBoards.DepartmentTasks);
                if (myTasksItem != null) boards.Remove(myTasksItem);
            }

            // OrganizationTools is never removed by these checks.
            return boards;
        }

        private async Task LoadDashboardOptions()
        {
            // Cleared before the call, so a failed or facet-less response leaves both caches
            // empty.
            _dashboardTaskViews.Clear();
            _duesForDashboard.Clear();

            DashboardOptionsElasticResponse response = await CallApiAsync(async () =>
             {
                 return await ApiService.GetDashboardOptions();
             }, null, true);

            if (response?.Facets == null) return;

            // Several "taskViews" facets may appear, one per board type, told apart by ShowEnum.
            foreach (var facetDto in response.Facets.Where(x => x.Id == "taskViews").ToList())
            {
                if (facetDto?.Values != null)
                {
                    var taskViewType = facetDto.ShowEnum.ConvertToEnum<TaskViewTypes>();
                    // The default is the first value flagged IsDefault, else the first value; with
                    // no values it is null.
                    var activeTaskViewId = facetDto.Values.FirstOrDefault(x => x.IsDefault)?.Id;
                    if (string.IsNullOrWhiteSpace(activeTaskViewId))
                    {
                        activeTaskViewId = facetDto.Values.FirstOrDefault()?.Id;
                    }

                    // An existing selection is kept if its id is still among the returned values;
                    // otherwise it is replaced by the default. For example, a stored "A" with
                    // values "B"(default) and "C" becomes "B".
                    if (_activeTaskView.ContainsKey(taskViewType))
                    {
                        var currentActiveTaskId = _activeTaskView[taskViewType];
                        if (facetDto.Values.FirstOrDefault(x => x.Id == currentActiveTaskId) == null)
                        {
                            _activeTaskView.Remove(taskViewType);
                            _activeTaskView.Add(taskViewType, activeTaskViewId);
                        }
                    }
                    else
                    {
                        _activeTaskView.Add(taskViewType, activeTaskViewId);
                    }

                    var taskViews = ((IMapperBase)ApiMapper).Map<IList<TaskViewElasticFacetValueDto>, IList<TaskViewItem>>(new List<TaskViewElasticFacetValueDto>(facetDto.Values));
                    // The new mapped list replaces any earlier entry for this type.
                    if (_dashboardTaskViews.ContainsKey(taskViewType))
                    {
                        _dashboardTaskViews.Remove(taskViewType);
                    }
                    _dashboardTaskViews.Add(taskViewType, taskViews);
                }
            }

            var dueOptionFacet = response.Facets.FirstOrDefault(x => x.Id == "mobileduedate");
            // If this facet is absent, the due list stays empty from the Clear above.
            if (dueOptionFacet?.Values != null)
            {
                _duesForDashboard = ((IMapperBase)ApiMapper).Map<IList<TaskViewElasticFacetValueDto>, IList<ElasticFacetValue>>(new List<TaskViewElasticFacetValueDto>(dueOptionFacet.Values));
            }
        }

        /// <summary>
        /// Returns null for an unknown board type; with isFlagged set an empty list is returned
        /// instead.
        /// </summary>
        public IList<TaskViewItem> GetTaskViewForTaskBoard(TaskViewTypes taskViewType, bool isFlagged = false)
        {
            var taskViews = _dashboardTaskViews.GetValueOrDefault(taskViewType);
            if (isFlagged)
            {
                // Keeps only views marked IsFeatureAsTab.
                taskViews = taskViews?.Where(x => x.IsFeatureAsTab).ToList() ?? new List<TaskViewItem>();
            }

            return taskViews;
        }

        public IList<ElasticFacetValue> GetDueOptionForTaskBoard()
        {
            // Returns a new list sorted by Order on every call, so callers cannot change the
            // cached list through it.
            return _duesForDashboard.OrderBy(x => x.Order).ToList();
        }

        public void SetActiveTaskView(TaskViewTypes taskViewType, string id)
        {
            // A blank or whitespace id clears the selection, so GetActiveTaskView then returns
            // null for that type.
            if (string.IsNullOrWhiteSpace(id))
            {
                if (_activeTaskView.ContainsKey(taskViewType))
                {
                    _activeTaskView.Remove(taskViewType);
                }
            }
            else
            {
                _activeTaskView.Put(taskViewType, id);
            }
        }

        public string GetActiveTaskView(TaskViewTypes taskViewType)
        {
            return _activeTaskView.GetValueOrDefault(taskViewType);
        }

        public override Task ClearOptions()
        {
            // Drops every task view selection and the location; the next ActiveLocation read falls
            // back to the profile again.
            _activeTaskView = new Dictionary<TaskViewTypes, string>();
            ActiveLocation = null;

            return base.ClearOptions();
        }

        public async override Task InitializeOptions()
        {
            // Default search state: first page, no filters, no facets requested, empty search
            // text; ActiveTaskViewId is left unset.
            var options = new TaskViewOptions();
            options.Skip = 0;
            options.ValueFilters = new List<ElasticFilterFacetValue>();
            options.FetchFacets = new List<TaskViewFacet>();
            options.SearchText = string.Empty;

            await SaveOptions(options);
        }



        /// <summary>
        /// GetTasks and GetTaskDepartments call this version, which wraps the base request builder.
        /// </summary>
        protected ElasticSearchRequest OptionsToElasticRequest(TaskViewOptions options)
        {
            var request = base.OptionsToElasticRequest(options);

            // A taskViews filter already in the request wins; only without one is the options'
            // ActiveTaskViewId added as the filter value.
            if (request.ValueFilters.FirstOrDefault(x => x.FieldName == "taskViews") == null)
            {
                request.ValueFilters.Add(new FacetValueFilterDto { FieldName = "taskViews", Values = new string[] { options.ActiveTaskViewId } });
            }

            return request;
        }

        /// <summary>
        /// This method and those below only wrap the matching API call in CallApiAsync and return
        /// its result unchanged.
        /// </summary>
        public async Task<bool> HasNewActivity()
        {
            return await CallApiAsync(async () =>
            {
                return await ApiService.HasNewActivity();
            }, null, true);
        }

        public async Task<IList<ActivityFeedItemVm>> LoadActivityItems()
        {
            return await CallApiAsync(async () =>
            {
                return await ApiService.LoadActivityItems();
            }, null, true);
        }

        public async Task<bool> MarkAsReadActivity(string id)
        {
            return await CallApiAsync(async () =>
            {
                // The id is forwarded as given; no check is made here for null or blank values.
                return await ApiService.MarkAsReadActivity(id);
            }, null, true);
        }

        public async Task<bool> MarkAllRead()
        {
            return await CallApiAsync(async () =>
            {
                return await ApiService.MarkAllAsRead();
            }, null, true);
        }

        public async Task<IList<ToolVm>> LoadTools(bool isActive)
        {
            return await CallApiAsync(async () =>
            {
                // isActive is passed through to the API unchanged.
                return await ApiService.LoadTools(isActive);
            }, null, true);
        }

        public async Task<IList<ToolCategoryVm>> LoadToolCategories()
        {
            return await CallApiAsync(async () =>
            {
                return await ApiService.LoadToolCategories();
            }, null, true);
        }
        #endregion
    }
}
