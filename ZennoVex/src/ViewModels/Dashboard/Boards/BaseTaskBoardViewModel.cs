/*
 * Runs a dashboard board that lists tasks grouped into due-date sections, optionally preceded by a
 * list of departments. InitViews fills the view tabs from the dashboard service, and InitSections
 * builds one section per due-date option. LoadData then goes to LoadDepartments when department
 * mode applies and no section is active; otherwise it goes to LoadTasks. Every query reads the
 * shared search options from the service, rewrites the filters it needs, saves the options back
 * and only then fetches. Fetched pages are cached in the active section's Data, and facet counts
 * from a fetch refresh every section's count through UpdateDueDates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using ZennoVex.Models.Dashboard;
using ZennoVex.Models.Dashboard.Department;
using ZennoVex.Models.ElasticSearch;
using ZennoVex.Models.Tasks;
using ZennoVex.Resources;
using ZennoVex.Services.App.Services.Dashboards;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.Services.App.Models.TaskViews;
using TaskViewTask = ZennoVex.Services.App.Models.Tasks.TaskViewTask;
namespace ZennoVex.ViewModels.Dashboard.Boards
{
    public class BaseTaskBoardViewModel : BaseBoardViewModel
    {
        #region Properties
        /// <summary>
        /// Page size for each task fetch; a page shorter than this marks a section fully loaded.
        /// </summary>
        protected const int PAGE_SIZE = 50;

        /// <summary>
        /// Resolved from the Splat locator on every access rather than stored in a field.
        /// </summary>
        protected IDashboardService DashboardService => Locator.Current.GetService<IDashboardService>();

        /// <summary>
        /// Decides which task views, active view and filters apply; subclasses must set it before
        /// calling InitViews and InitSections.
        /// </summary>
        public TaskViewTypes TaskViewType { get; set; }

        private LocationVm _location;

        public LocationVm Location
        {
            get => _location;
            set
            {
                // Skips the notification and the description rebuild when the value equals the
                // current one. Setting null over null still passes, because the null-conditional
                // gives null, not true.
                if (_location?.Equals(value) == true) return;
                _location = value;
                OnPropertyChanged(nameof(Location));
                SetDescription();
            }
        }

        public bool IsDepartmentViewAvailable { get; set; }

        private bool _isDepartmentView;

        public bool IsDepartmentView
        {
            get => _isDepartmentView;
            set
            {
                _isDepartmentView = value;
                OnPropertyChanged(nameof(IsDepartmentView));
            }
        }

        private TaskDepartmentVm _selectedDepartment;

        public TaskDepartmentVm SelectedDepartment
        {
            get => _selectedDepartment;
            set
            {
                _selectedDepartment = value;
                // The department list shows only while no department is chosen and departments
                // were found; choosing one switches the board to that department's task sections.
                IsDepartmentView = (_selectedDepartment == null && IsDepartmentViewAvailable);
                OnPropertyChanged(nameof(SelectedDepartment));
            }
        }

        /// <summary>
        /// Filled by LoadDepartments from the service result; in its finally block, whether this
        /// list is empty decides if department mode stays available.
        /// </summary>
        public List<TaskDepartmentVm> Departments { get; set; }
        #endregion Properties

        #region Methods
        public BaseTaskBoardViewModel(DashboardViewModel parent) : base(parent)
        {
            IsMenuPopupMoreAvailable = true;
            MenuPopupMoreText = AppStrings.MoreViews;
        }

        protected void InitViews()
        {
            var viewList = DashboardService.GetTaskViewForTaskBoard(TaskViewType, false);
            // Cleared first so that an empty result leaves no stale tabs behind.
            ViewList.Clear();
            if (viewList == null || viewList.Count == 0)
            {
                IsNoData = true;
                SelectedView = null;
                return;
            }

            // Only views flagged as tabs become entries; the others stay reachable by id through
            // SelectView(string).
            viewList = viewList.Where(x => x.IsFeatureAsTab).ToList();

            foreach (var taskView in viewList)
            {
                ViewList.Add(new BoardViewItem { Id = taskView.Id, Title = taskView.Title });
            }

            if (IsMenuPopupMoreAvailable)
            {
                // The more-views entry is appended after the real tabs.
                ViewList.Add(new BoardViewItem { Id = MenuPopupMoreId, Title = MenuPopupMoreText });
            }

            // Restores the view last stored for this board type. A blank or unknown id leaves the
            // selection unchanged, because SelectView(string) returns early.
            var selectedViewId = DashboardService.GetActiveTaskView(TaskViewType);
            SelectView(selectedViewId);
            // The more-views entry is counted too, so one real tab plus that entry already enables
            // the selector.
            IsViewSelectorAvailable = ViewList.Count > 1;
            IsNoData = false;

            // Only location, reporting-location and department boards take the service's active
            // location, which then feeds the filters and the description.
            if (TaskViewType == TaskViewTypes.LocationTasks || TaskViewType == TaskViewTypes.ReportingLocationTasks ||
            TaskViewType == TaskViewTypes.DepartmentTasks)
            {
                Location = Mapper.Map<Services.App.Models.Common.Location, LocationVm>(DashboardService.ActiveLocation);
            }
        }

        protected void InitSections()
        {
            // Each due-date facet value becomes one section, in the order the service returns
            // them.
            var options = Mapper.Map<IList<Services.App.Models.Common.ElasticFacetValue>, IList<ElasticSearchOptionValueVm>>(DashboardService.GetDueOptionForTaskBoard());

            // Without due-date options there is nothing to group tasks into, so the whole board is
            // shown as empty and its view tabs are dropped as well.
            if (options.Count == 0)
            {
                ViewList.Clear();
                IsNoData = true;
                SelectedView = null;
                return;
            }

            // Rebuilt under sectionLocker so that other code holding the same lock never sees a
            // half-filled list.
            lock (sectionLocker)
            {
                SectionList.Clear();
                foreach (var dueDate in options)
                {
                    // The section whose id is "overdue" is the one marked as highlighted.
                    SectionList.Add(new BoardSectionViewModel(this)
                    {
                        Id = dueDate.Id,
                        Title = dueDate.Name,
                        IsHighlighted = dueDate.Id == "overdue"
                    });
                }
            }

            // In department mode no section is active at first, which makes LoadData fetch the
            // department list; otherwise the first section's tasks load.
            if (IsDepartmentModeAvailable())
            {
                ActivateSection(null);
            }
            else
            {
                ActivateSection(SectionList?.FirstOrDefault());
            }
        }

        /// <summary>
        /// Applies one facet count to the section with the same id; an id with no matching section
        /// is ignored.
        /// </summary>
        public void UpdateDueDate(ElasticSearchOptionValueVm dueDate)
        {
            var section = SectionList?.FirstOrDefault(x => x.Id == dueDate.Id);
            if (section != null)
            {
                // A zero count means the section is known to be empty, so it is marked loaded with
                // no data and LoadTasks will not query it.
                if (dueDate.Count == 0)
                {
                    section.IsLoaded = true;
                    section.Data = null;
                    section.CountValue = 0;
                    return;
                }

                // When the count changes on a section other than the active one, its cached page
                // is dropped so it reloads when activated; the active section keeps its data.
                // Example: "overdue" is active and another section's count goes from 3 to 5, so
                // that other section is cleared. No section is cleared while none is active.
                if (section.CountValue != dueDate.Count)
                {
                    section.CountValue = dueDate.Count;
                    if (ActivatedSection != null && section.Id != ActivatedSection.Id)
                    {
                        section.Data = null;
                        section.IsLoaded = false;
                    }
                }
            }
        }

        public void UpdateDueDates(IList<ElasticSearchOptionValueVm> dueDates)
        {
            if (dueDates != null && dueDates.Count > 0)
            {
                foreach (var dueDate in dueDates)
                {
                    UpdateDueDate(dueDate);
                }
            }
        }

        /// <summary>
        /// In department mode, having no active section means the department list is shown; once a
        /// section is active (SelectDepartment activates the first), tasks load instead.
        /// </summary>
        public override async Task LoadData()
        {
            if (IsDepartmentModeAvailable())
            {
                if (ActivatedSection == null)
                {
                    await LoadDepartments();
                }
                else
                {
                    await LoadTasks();
                }
            }
            else
            {
                await LoadTasks();
            }
        }

        private async Task LoadTasks()
        {
            await base.LoadData();
            // Captured before the awaits so that a section switch during the fetch can be
            // detected; an empty string stands for no active section.
            string loadingSectionId = ActivatedSection?.Id ?? string.Empty;
            if (ActivatedSection == null || SelectedView == null)
            {
                return;
            }

            // A section that is cached or fully loaded is not fetched again, but DataUpdate still
            // runs to clear the loading flags and notify the dashboard.
            if (ActivatedSection.Data != null || ActivatedSection.IsLoaded)
            {
                DataUpdate();
                return;
            }

            try
            {
                ActivatedSection.IsLoading = true;
                var options = await DashboardService.GetOptions();
                options.ActiveTaskViewId = SelectedView.Id;
                options.SearchText = SearchTerm;
                options.Skip = 0;
                options.Take = PAGE_SIZE;
                // The options are shared and saved back, so filters left by an earlier query are
                // removed before the ones for this query are set.
                options.RemoveFilter("preDistLocationIds");
                options.RemoveFilter("distLocationIds");
                options.RemoveFilter("distDepartmentId");
                options.RemoveFilter("mobileduedate");

                if (ActivatedSection != null)
                {
                    options.SetValueFilter("mobileduedate", ActivatedSection?.Id);
                }

                // Only location and reporting-location boards filter by location here; a
                // department board adds no location filter, even though InitViews set its
                // Location.
                if (Location != null)
                {
                    if (TaskViewType == TaskViewTypes.LocationTasks)
                    {
                        options.SetValueFilter("distLocationIds", _location.Id);
                    }
                    else if (TaskViewType == TaskViewTypes.ReportingLocationTasks)
                    {
                        options.SetValueFilter("preDistLocationIds", _location.Id);
                    }
                }

                if (SelectedDepartment != null)
                {
                    options.SetValueFilter("distDepartmentId", SelectedDepartment.Id);
                }
                // GetTasks takes no arguments, so the filters reach it only through these saved
                // options.
                await DashboardService.SaveOptions(options);

                var data = await DashboardService.GetTasks();
                // If the user switched section while this call was awaiting, the result is
                // discarded; the finally block still runs DataUpdate.
                if (!loadingSectionId.Equals(ActivatedSection?.Id)) return;
                if (data != null)
                {
                    // Facet counts are refreshed only when no search term is set, so section
                    // counts reflect the unsearched view.
                    if (string.IsNullOrWhiteSpace(SearchTerm))
                    {
                        options = await DashboardService.GetOptions();
                        var dueDates = Mapper.Map<IList<Services.App.Models.Common.ElasticFacetValue>, IList<ElasticSearchOptionValueVm>>(options.GetFacetByName("mobileduedate")?.Values);
                        UpdateDueDates(dueDates);
                    }

                    var tasks = Mapper.Map<IList<TaskViewTask>, IList<TaskViewTaskVm>>(data).ToList();
                    if (ActivatedSection != null)
                    {
                        ActivatedSection.Data = new List<TaskViewTaskVm>(tasks);
                        // A full page of 50 means more tasks may exist, so paging stays open; a
                        // page of 37 marks the section loaded, and LoadMoreData then stops.
                        ActivatedSection.IsLoaded = tasks.Count < PAGE_SIZE;
                    }
                }
                else if (SectionList != null)
                {
                    // A null result resets every section count to zero.
                    foreach (var dueDate in SectionList)
                    {
                        dueDate.CountValue = 0;
                    }
                }
            }
            catch (Exception)
            {
                //With this exceptions, we cannot notify it to the user, because is just a reload of the
                //information. So, at this moment we are going to do nothing, just the refresh.
                return;
            }
            finally
            {
                // Runs after success, after the early return and after the swallowed exception
                // alike, so the loading flags are cleared on all three paths.
                DataUpdate();
            }
        }

        private async Task LoadDepartments()
        {
            if (SelectedView == null)
            {
                return;
            }

            try
            {
                // The board-level flag is used here because no section is active in department
                // mode.
                IsLoading = true;
                var options = await DashboardService.GetOptions();
                options.ActiveTaskViewId = SelectedView.Id;
                options.SearchText = SearchTerm;
                options.Skip = 0;
                options.Take = PAGE_SIZE;
                // The same filter reset as in LoadTasks, but no due-date or department filter is
                // added afterwards, so the department list spans all due dates.
                options.RemoveFilter("preDistLocationIds");
                options.RemoveFilter("distLocationIds");
                options.RemoveFilter("distDepartmentId");
                options.RemoveFilter("mobileduedate");

                if (Location != null && _location != null)
                {
                    if (TaskViewType == TaskViewTypes.LocationTasks)
                    {
                        options.SetValueFilter("distLocationIds", _location.Id);
                    }
                    else if (TaskViewType == TaskViewTypes.ReportingLocationTasks)
                    {
                        options.SetValueFilter("preDistLocationIds", _location.Id);
                    }
                }

                await DashboardService.SaveOptions(options);

                var data = await DashboardService.GetTaskDepartments();
                if (data != null)
                {
                    if (string.IsNullOrWhiteSpace(SearchTerm))
                    {
                        options = await DashboardService.GetOptions();
                        var dueDates = Mapper.Map<IList<Services.App.Models.Common.ElasticFacetValue>, IList<ElasticSearchOptionValueVm>>(options.GetFacetByName("mobileduedate")?.Values);
                        UpdateDueDates(dueDates);
                    }

                    // A fresh department list clears any chosen department; through the
                    // SelectedDepartment setter, this also re-evaluates IsDepartmentView.
                    SelectedDepartment = null;
                    IsNoData = false;
                    Departments = Mapper.Map<IList<Services.App.Models.Dashboards.TaskDepartment>, IList<TaskDepartmentVm>>(data).ToList();
                }
                else if (SectionList != null)
                {
                    foreach (var dueDate in SectionList)
                    {
                        dueDate.CountValue = 0;
                    }
                }
            }
            catch (Exception)
            {
                //With this exceptions, we cannot notify it to the user, because is just a reload of the
                //information. So, at this moment we are going to do nothing, just the refresh.
                return;
            }
            finally
            {
                // Runs even after a caught exception, in which case Departments holds whatever an
                // earlier call left. If departments exist, the list is shown while none is chosen.
                // Otherwise department mode is switched off and the first section is activated, so
                // the board falls back to plain task sections.
                if (Departments != null && Departments.Count > 0)
                {
                    IsDepartmentViewAvailable = true;
                    IsDepartmentView = SelectedDepartment == null;
                    DataUpdate();
                }
                else
                {
                    IsDepartmentViewAvailable = false;
                    ActivateSection(SectionList?.FirstOrDefault());
                }
            }
        }

        public override async Task LoadMoreData()
        {
            // Refuses to page a section that is finished or already fetching, so repeated scroll
            // events cannot request the same page twice.
            if (ActivatedSection == null || SelectedView == null || ActivatedSection.IsLoaded || ActivatedSection.IsLoading)
            {
                return;
            }

            try
            {
                ActivatedSection.IsLoading = true;
                var options = await DashboardService.GetOptions();
                options.ActiveTaskViewId = SelectedView.Id;
                options.SearchText = SearchTerm;
                // Skip equals the number of tasks already held: with 100 loaded, Skip is 100 and
                // Take is 50 for the third page; with no list, Skip is 0.
                options.Skip = (ActivatedSection.Data as List<TaskViewTaskVm>)?.Count ?? 0;
                options.Take = PAGE_SIZE;
                options.RemoveFilter("distDepartmentId");
                options.RemoveFilter("mobileduedate");
                // The due-date filter is pinned to the active section so that the next page
                // belongs to it.
                options.SetValueFilter("mobileduedate", ActivatedSection.Id);

                if (_location != null)
                {
                    // Same location filters as LoadTasks, so every page comes from the same
                    // result set.
                    if (TaskViewType == TaskViewTypes.LocationTasks)
                    {
                        options.SetValueFilter("distLocationIds", _location.Id);
                    }
                    else if (TaskViewType == TaskViewTypes.ReportingLocationTasks)
                    {
                        options.SetValueFilter("preDistLocationIds", _location.Id);
                    }
                }

                if (SelectedDepartment != null)
                {
                    options.SetValueFilter("distDepartmentId", SelectedDepartment.Id);
                }
                await DashboardService.SaveOptions(options);

                var data = await DashboardService.GetTasks();
                if (data != null)
                {
                    var tasks = Mapper.Map<IList<TaskViewTask>, IList<TaskViewTaskVm>>(data).ToList();
                    var sourceTasks = ActivatedSection.Data as List<TaskViewTaskVm>;
                    if (sourceTasks != null)
                    {
                        // New tasks are appended to the cached list in place, and the dashboard
                        // receives only the new page.
                        sourceTasks.AddNewRange(tasks);
                    }
                    _dashboardViewModel?.DataLoadMoreUpdated(this, tasks);
                    // The same stop rule as in LoadTasks: a short page ends paging.
                    ActivatedSection.IsLoaded = tasks.Count < PAGE_SIZE;
                }
            }
            catch (Exception ex)
            {
                // Unlike the initial load, a paging failure is reported through TrackError.
                ex.TrackError();
                return;
            }
            finally
            {
                if (ActivatedSection != null)
                {
                    ActivatedSection.IsLoading = false;
                }
            }
        }

        /// <summary>
        /// Clears both the section and board loading flags, then tells the parent dashboard to
        /// redraw; subclasses can extend this.
        /// </summary>
        protected virtual void DataUpdate()
        {
            if (ActivatedSection != null)
            {
                ActivatedSection.IsLoading = false;
            }
            IsLoading = false;
            _dashboardViewModel?.DataUpdated(this);
        }

        public override void SelectView(BoardViewItem boardViewItem)
        {
            if (boardViewItem == null) return;
            // The choice is stored per board type so that InitViews can restore it; the base
            // selection and a refresh follow.
            DashboardService.SetActiveTaskView(TaskViewType, boardViewItem.Id);
            base.SelectView(boardViewItem);
            RefreshData();
        }

        public override void SelectView(string id)
        {
            if (string.IsNullOrWhiteSpace(id)) return;
            // The id is checked against every view for this board, not only the tab ones, so a
            // view picked through more-views is accepted.
            var view = DashboardService.GetTaskViewForTaskBoard(TaskViewType, false)?.FirstOrDefault(x => x.Id == id);
            if (view == null) return;
            DashboardService.SetActiveTaskView(TaskViewType, id);
            // A view without a tab gets a temporary item, which is not added to ViewList.
            var boardViewItem = ViewList.FirstOrDefault(x => x.Id == id) ?? new BoardViewItem { Id = view.Id, Title = view.Title };
            base.SelectView(boardViewItem);
            RefreshData();
        }

        public void SelectDepartment(TaskDepartmentVm department)
        {
            // Clears the search and switches between the two modes: a department activates the
            // first section to show its tasks, while null returns to the department list. IsLoaded
            // is cleared last so the board reloads.
            IsLoading = true;
            SearchTerm = string.Empty;
            SelectedDepartment = department;
            if (SelectedDepartment != null)
            {
                ActivateSection(SectionList.FirstOrDefault());
            }
            else
            {
                ActivateSection(null);
            }
            SetDescription();
            IsLoaded = false;
        }

        public override void ResetOptions()
        {
            // Drops the chosen department and returns to the same initial section choice that
            // InitSections makes, before the base reset runs.
            SelectedDepartment = null;
            if (IsDepartmentModeAvailable())
            {
                ActivateSection(null);
            }
            else
            {
                ActivateSection(SectionList?.FirstOrDefault());
            }
            IsLoaded = false;
            base.ResetOptions();
        }

        /// <summary>
        /// Refreshes one changed task by re-running the current query over the whole loaded window.
        /// It returns the fresh copy, or null when the task no longer matches, in which case the
        /// task is removed from the cached list.
        /// </summary>
        public async Task<TaskViewTaskVm> UpdateTask(string taskId)
        {
            if (string.IsNullOrWhiteSpace(taskId) || ActivatedSection == null || SelectedView == null)
            {
                return null;
            }

            TaskViewTaskVm updatedTask = null;

            try
            {
                var options = await DashboardService.GetOptions();
                options.ActiveTaskViewId = SelectedView.Id;
                options.SearchText = SearchTerm;
                options.Skip = 0;
                // Take equals the number of tasks held: with 73 loaded, Skip is 0 and Take is 73,
                // so the same window comes back.
                options.Take = (ActivatedSection.Data as List<TaskViewTaskVm>)?.Count ?? 0;
                options.SetValueFilter("mobileduedate", ActivatedSection.Id);

                await DashboardService.SaveOptions(options);

                var data = await DashboardService.GetTasks();
                if (data != null)
                {
                    if (string.IsNullOrEmpty(SearchTerm))
                    {
                        options = await DashboardService.GetOptions();
                        var dueDates = Mapper.Map<IList<Services.App.Models.Common.ElasticFacetValue>, IList<ElasticSearchOptionValueVm>>(options.GetFacetByName("mobileduedate")?.Values);
                        UpdateDueDates(dueDates);
                    }

                    var tasks = Mapper.Map<IList<TaskViewTask>, IList<TaskViewTaskVm>>(data).ToList();
                    updatedTask = tasks.FirstOrDefault(x => x.Id == taskId);
                    if (updatedTask == null)
                    {
                        var oldTask = (ActivatedSection?.Data as List<TaskViewTaskVm>)?.FirstOrDefault(x => x.Id == taskId);
                        if (oldTask != null)
                        {
                            (ActivatedSection?.Data as List<TaskViewTaskVm>)?.Remove(oldTask);
                        }
                    }

                    // Other sections are cleared because the change may move the task into another
                    // due-date bucket; they reload when activated.
                    if (SectionList != null && ActivatedSection != null)
                    {
                        foreach (var section in SectionList)
                        {
                            if (section.Id != ActivatedSection.Id)
                            {
                                section.Data = null;
                                section.IsLoaded = false;
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                ex.TrackError();
            }
            finally
            {
                if (ActivatedSection != null)
                {
                    ActivatedSection.IsLoading = false;
                }
            }

            // Also null when the inputs are missing, the fetch failed or the fetch returned null.
            return updatedTask;
        }

        public void SetLocation(LocationVm location)
        {
            // Only the two location board types accept a location; the call does nothing on any
            // other board.
            if (TaskViewType != TaskViewTypes.LocationTasks && TaskViewType != TaskViewTypes.ReportingLocationTasks) return;

            // Stored in the service first, so a later InitViews reads it; the Location setter then
            // rebuilds the description.
            DashboardService.ActiveLocation = Mapper.Map<LocationVm, Services.App.Models.Common.Location>(location);
            Location = location;
            // Only marks the board as loading; no fetch is started here.
            IsLoading = true;
        }

        /// <summary>
        /// Outside department mode the text is AppStrings.at followed by the location name. In
        /// department mode it uses InMyDepartmentsAt while no department is chosen; otherwise it
        /// uses In, the department name, at and the location.
        /// </summary>
        protected override void SetDescription()
        {
            if (!IsDepartmentModeAvailable())
            {
                Description = $"{AppStrings.at.ToLower()} {_location?.Name}";
            }
            else
            {
                if (SelectedDepartment == null)
                {
                    Description = $"{AppStrings.InMyDepartmentsAt.ToLower()} {Location?.Name}";
                }
                else
                {
                    Description = $"{AppStrings.In} {SelectedDepartment.Name} {AppStrings.at.ToLower()} {Location?.Name}";
                }
            }
        }

        /// <summary>
        /// My-tasks boards never use departments; other boards need both user settings switched on,
        /// and these are read from the user profile service on each call.
        /// </summary>
        private bool IsDepartmentModeAvailable()
        {
            if (TaskViewType == TaskViewTypes.MyTasks) return false;
            var userService = Locator.Current.GetService<IUserProfileService>();
            return (userService.Settings.UserSettings.DistributionDepartmentsEnabled &&
                    userService.Settings.UserSettings.ApiUsage.ShowMobileDepartmentDashboards);
        }
        #endregion Methods
    }
}
