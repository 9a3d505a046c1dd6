/*
 * Shows the task list for the task view the user has picked, and keeps that list in step with
 * tasks queued on the device for deferred creation. LoadData fetches the views if none are held
 * yet, then marks the active one and loads a page of its tasks. The tasks are grouped into
 * sections by due-date filter or sort type, and the queued tasks are put in front of them.
 * Deferred-action notifications merge fresh local tasks into _queuedTasks under two manual-reset
 * wait handles, which keep that merge from running while the list is being rebuilt. Paging and
 * search text live in the options saved through TaskViewService, which each load reads back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models;
using ZennoVex.Models.Common;
using ZennoVex.Models.Tasks;
using ZennoVex.Models.Tasks.CorporateTasks;
using ZennoVex.Models.TaskViews;
using ZennoVex.Resources;
using ZennoVex.Services;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Models.TaskViews;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Subscriptions;
using ZennoVex.Services.Utilities.Device;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.MainPage;
using ZennoVex.ViewModels.Popups.Selectors;
using ZennoVex.ViewModels.Popups.Selectors.DataProvider;
using ZennoVex.ViewModels.Sorting;
using ZennoVex.ViewModels.Sorting.DataProvider;
using ZennoVex.ViewModels.TaskViews.Options;
using ZennoVex.ViewModels.Tasks.CreateEdit;
using Xamarin.Forms;

namespace ZennoVex.ViewModels.TaskViews
{
    /// <summary>
    /// Task View View Model
    /// </summary>
    public class TaskViewsViewModel : BaseTasksListViewModel
    {
        /// <summary>
        /// Only one of these two is set true by LoadTasks, matching the active view's type;
        /// OnInitTaskListUI is raised whenever that choice changes.
        /// </summary>
        private bool _isTaskShow;
        private bool _isReportingLocationTaskShow;

        private bool _isViewMenuShown;

        /// <summary>
        /// Stays true until a deferred-action notification acts on the change, so a change seen
        /// while the list was busy is not lost.
        /// </summary>
        private bool _isQueueTasksChanged;

        private ObservableCollection<TaskViewItemVm> _taskViewList = new ObservableCollection<TaskViewItemVm>();
        private ObservableCollection<TaskViewItemVm> _tabTaskViewList = new ObservableCollection<TaskViewItemVm>();
        private string _taskViewName = AppStrings.LoadingData;

        /// <summary>
        /// Local corporate tasks waiting for deferred creation; they are shown in the queued
        /// section at the top of the list.
        /// </summary>
        private List<TaskViewTaskVm> _queuedTasks = new List<TaskViewTaskVm>();
        /// <summary>
        /// Guards the replacement of _queuedTasks by its merged form.
        /// </summary>
        private object _lockerListMerge = new object();
        /// <summary>
        /// Starts signalled; OnDeferredActionsStateChanged resets it when it starts list work, and
        /// LoadTasksFinished sets it again. The next notification waits up to 10 seconds for it.
        /// </summary>
        private EventWaitHandle _lockerListSync = new EventWaitHandle(true, EventResetMode.ManualReset);
        /// <summary>
        /// Starts signalled; held reset while TaskItemSource gets queued tasks inserted or
        /// _queuedTasks is being merged, so those two steps never overlap.
        /// </summary>
        private EventWaitHandle _lockerListUpdate = new EventWaitHandle(true, EventResetMode.ManualReset);

        #region Const

        /// <summary>
        /// GroupKey values given to tasks. Date groups in GroupTasksByDueDate count up from the
        /// critical key, so NoDueDateSectionIndex is set far above them and is skipped when the
        /// next free key is found.
        /// </summary>
        private const int QueuedSectionIndex = 1;
        private const int CriticalSectionIndex = 2;
        private const int UpcommingSectionIndex = 3;
        private const int MoreSectionIndex = 4;
        private const int NoDueDateSectionIndex = 1000;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a collection of TaskView items
        /// </summary>
        /// <value>The collection of TaskView items</value>
        public ObservableCollection<TaskViewItemVm> TaskViewList
        {
            get => _taskViewList;
            set
            {
                _taskViewList = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Collection of favorite(shown in as tabs) TaskView items
        /// </summary>
        public ObservableCollection<TaskViewItemVm> TabTaskViewList
        {
            get => _tabTaskViewList;
            set
            {
                _tabTaskViewList = value;
                OnPropertyChanged();
            }
        }

        public bool IsTaskShow
        {
            get => _isTaskShow;
            set
            {
                _isTaskShow = value;
                OnPropertyChanged();
            }
        }

        public bool IsReportingLocationTaskShow
        {
            get => _isReportingLocationTaskShow;
            set
            {
                _isReportingLocationTaskShow = value;
                OnPropertyChanged();
            }
        }

        public string TaskViewName
        {
            get => _taskViewName;
            set
            {
                _taskViewName = value;
                OnPropertyChanged();
            }
        }

        public bool IsViewMenuShown
        {
            get => _isViewMenuShown;
            set
            {
                _isViewMenuShown = value;
                // The side bar is disabled for as long as the view menu is open, and enabled again
                // when it closes.
                NavigationService.IsSideBarEnabled = !_isViewMenuShown;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Computed from IsViewMenuShown and IsSubTasksShown, so it has no setter; the constructor
        /// links it to change notifications of those two.
        /// </summary>
        public override bool IsPopoverVisible => base.IsPopoverVisible || IsViewMenuShown || IsSubTasksShown;

        /// <summary>
        /// True with either quick or advanced task-creation permission; CreateTask checks quick or
        /// distributed permission instead.
        /// </summary>
        public bool IsCreatingTaskAvailible => PermissionService.HasQuickTaskCreatorPermissions() || PermissionService.HasAdvancedTaskCreationAndDistributionPermissions();

        protected override string TaskDetailsBackPageTitle => AppStrings.Tasks;

        /// <summary>
        /// Raised when the list switches between the reporting-location and normal task layouts;
        /// Dispose clears it.
        /// </summary>
        public Action OnInitTaskListUI { get; set; }

        #endregion

        #region Commands

        /// <summary>
        /// Each read of a command property builds a new LockedCommand around the handler.
        /// </summary>
        public ICommand OpenTaskViewOptionsCommand => new LockedCommand(OpenTaskViewOptions);

        public ICommand OpenViewSelectorCommand => new LockedCommand(OpenViewSelector);

        public ICommand SelectViewCommand => new LockedCommand(SelectTaskView);

        public ICommand ToggleViewMenuCommand => new LockedCommand(ToggleViewMenu);

        public ICommand CreateTaskCommand => new LockedCommand(CreateTask);

        public ICommand OpenSortCommand => new LockedCommand(OpenSort);

        #endregion

        #region Constructors

        public TaskViewsViewModel()
        {
            BarTitle = AppStrings.Tasks;
            IsTitleVisible = true;

            this.RedeliverPropertyChanges(nameof(IsPopoverVisible), nameof(IsViewMenuShown));
            this.RedeliverPropertyChanges(nameof(IsPopoverVisible), nameof(IsSubTasksShown));
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Besides the base setup, it listens to the task view service's API state. It also
        /// subscribes to deferred actions of the corporate task creation type, so that queued tasks
        /// reach OnDeferredActionsStateChanged.
        /// </summary>
        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);

            AddApiStateListenerToService(TaskViewService);
            SubscribeOnList<BaseDeferredAction>(DeferredActionService, OnDeferredActionsStateChanged, DeferredActionType.CorporateTaskCreation.ToStrategyId(), DeferredActionService.DeferredActionsByType, false);
        }

        public override void Dispose()
        {
            base.Dispose();

            OnInitTaskListUI = null;
        }

        /// <summary>
        /// Closing this page opens the dashboard and reports the close as handled.
        /// </summary>
        public override async Task<bool> HandleClose()
        {
            await NavigationService.MenuViewModel.OpenDashboard();

            return true;
        }

        /// <summary>
        /// Load data
        /// </summary>
        public override async Task LoadData()
        {
            // Marks the data as initializing before clearing, so a deferred-action notification
            // that arrives now only clears the flag instead of refreshing.
            await base.LoadData();
            IsDataInitializing = true;
            await ClearData();

            // With no views held yet, the views are loaded first; LoadTaskViews then sets the
            // active view, which loads its tasks. Otherwise only the tasks of the current view are
            // reloaded.
            if (TaskViewList.Count == 0)
            {
                await Task.Run(LoadTaskViews);
            }
            else
            {
                await Task.Run(LoadTasks);
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Unlike LoadData, the current SearchTerm is kept as the saved search text
        /// (ClearData(false)), and the first page is fetched again.
        /// </summary>
        protected override async Task Search()
        {
            Console.WriteLine("Search");
            await ClearData(false);
            await LoadTasks();
        }

        protected override async Task OnTaskUpdated(string updatedTaskId, TaskViewTaskVm taskState)
        {
            try
            {
                // A blank id ends the call with no delay and no options change.
                if (string.IsNullOrWhiteSpace(updatedTaskId))
                {
                    return;
                }

                // Waits two seconds before reading the updated state.
                await Task.Delay(2000);

                var existItem = TaskItemSource?.FirstOrDefault(x => Equals(x.Id, updatedTaskId));
                // A copy of the saved options, put back once the task's state has been read.
                var savedOptions = await TaskViewService.GetOptions();

                if (existItem != null)
                {
                    // Example: a title "Fix pump [Zone A]" gives the search text "Fix pump " with
                    // its trailing space kept.
                    var options = await TaskViewService.GetOptions();
                    // For reading the task's state, the saved search text is set to the updated
                    // task's title with every bracketed part removed, and paging is reset to the
                    // first 100 rows.
                    options.SearchText = Regex.Replace(existItem.Title, @"\[(.*?)\]", "");
                    options.Skip = 0;
                    options.Take = 100;

                    await TaskViewService.SaveOptions(options);
                }

                // The saved options are put back right after the state is read, so the list's own
                // search and paging are not left changed. Any exception along the way is tracked
                // and not rethrown.
                var actualTaskData = await TaskViewService.GetActualState(updatedTaskId);
                await TaskViewService.SaveOptions(savedOptions);
                await base.OnTaskUpdated(updatedTaskId, Mapper.Map<TaskViewTask, TaskViewTaskVm>(actualTaskData));
            }
            catch (Exception ex)
            {
                ex.TrackError();
            }
        }

        public override async Task SetupToolBar()
        {
            ToolbarItems.Clear();

            var options = await TaskViewService.GetOptions();
            // The first value of the "duedate" filter, or empty when options or the filter are
            // missing.
            var dueDateFilter = options?.GetValuesFilter("duedate")?.FirstOrDefault() ?? string.Empty;

            // The sort button is added unless the due-date filter is exactly "upcoming"; with that
            // filter the toolbar stays empty.
            if (string.IsNullOrWhiteSpace(dueDateFilter) || !dueDateFilter.Equals("upcoming"))
            {
                ToolbarItems.Add(new ToolbarButtonItem
                {
                    Source = "bar_icon_sort.png",
                    OnTap = () =>
                    {
                        // Taps are ignored while the list is updating; otherwise the sort dialog
                        // opens and the view menu is closed.
                        if (IsTaskListUpdating)
                        {
                            return;
                        }

                        OpenSortCommand.Execute(null);
                        IsViewMenuShown = false;
                    },
                    ItemAutomationId = "ToolbarButtonItemSort",
                    ItemAutomationName = AppStrings.SortTasks
                });
            }
        }

        protected override async Task UpdateSplitPage()
        {
            if (IsTaskListUpdating)
            {
                return;
            }

            // The detail pane is only filled in landscape tablet mode, and only while this view
            // model's type is the active menu.
            if (!DeviceService.IsLandscapeTabletMode || NavigationService.ActiveMenuType != GetType())
            {
                return;
            }

            // Opens the selected task, or the first one in the list. With an empty list an empty
            // stub is shown instead.
            var activeTask = SelectedTaskItem ?? TaskItemSource.FirstOrDefault();
            if (activeTask != null)
            {
                await OpenTask(activeTask);
            }
            else
            {
                await NavigationService.AddStubEmptyToDetail(MainPage.StubPages.StubEmptyDetailTypes.Empty, PageBarType.None);
            }
        }

        #endregion

        #region Services methods

        private async Task LoadTaskViews()
        {
            // A null result clears both view lists and ends loading without picking an active
            // view.
            var taskViews = await TaskViewService.GetTaskViewList();
            if (taskViews == null)
            {
                TabTaskViewList.Clear();
                TaskViewList.Clear();

                LoadTasksFinished();
                return;
            }

            // Views are ordered by their Order value. The tabs are the first six of them, in that
            // order, that are flagged as featured.
            TaskViewList = new ObservableCollection<TaskViewItemVm>(Mapper.Map<IList<TaskViewItem>, IList<TaskViewItemVm>>(taskViews).OrderBy(x => x.Order));
            TabTaskViewList = new ObservableCollection<TaskViewItemVm>(TaskViewList.Where(x => x.IsFeatureAsTab).Take(6));

            await SetActiveTaskView();
        }

        private async Task<TaskViewItemVm> GetActiveTaskView()
        {
            var options = await TaskViewService.GetOptions();

            // Null when no view matches the stored ActiveTaskViewId, including when the options
            // are null.
            return TaskViewList?.FirstOrDefault(x => x.Id == options?.ActiveTaskViewId);
        }

        /// <summary>
        /// With no argument, the view stored in options is used. If no view can be found, only the
        /// queued tasks are shown.
        /// </summary>
        private async Task SetActiveTaskView(TaskViewItemVm taskView = null)
        {
            if (taskView == null)
            {
                taskView = await GetActiveTaskView();
            }

            if (taskView == null)
            {
                FillQueuedTaskList();

                return;
            }

            // Exactly one view stays marked, the one being made active.
            foreach (var item in TaskViewList)
            {
                item.IsMarked = false;
            }

            taskView.IsMarked = true;
            TaskViewName = taskView.Name;

            // Paging and search are reset and the old rows cleared before the new id is saved;
            // then the toolbar is rebuilt on the main thread and the first page is loaded.
            await ClearData();
            await TaskViewService.SetActiveTaskView(taskView.Id);

            Device.BeginInvokeOnMainThread(async () => await SetupToolBar());
            await Task.Run(() => LoadTasks());
        }

        private void FillQueuedTaskList()
        {
            // With either list missing, loading is ended at once. With an empty queue, nothing at
            // all is done.
            if (TaskItemSource == null || _queuedTasks == null)
            {
                LoadTasksFinished();
                return;
            }

            if (_queuedTasks.Count > 0)
            {
                // If neither layout is shown yet, the normal task layout is chosen so the queued
                // rows have a list to appear in.
                if (!IsTaskShow && !IsReportingLocationTaskShow)
                {
                    IsTaskShow = true;
                    OnInitTaskListUI?.Invoke();
                }

                try
                {
                    // Waits up to 10 seconds for a running merge of _queuedTasks to finish before
                    // touching TaskItemSource.
                    if (!_lockerListUpdate.WaitOne(10000))
                    {
                        return;
                    }

                    _lockerListUpdate.Reset();

                    // Only tasks whose Id is not already listed are added. Each one goes in at
                    // position 0, so the queue order is reversed: for [A, B], A is inserted first
                    // and then B in front of it, giving B, A.
                    foreach (var item in _queuedTasks)
                    {
                        var existItem = TaskItemSource.FirstOrDefault(x => x.Id == item.Id);

                        if (existItem == null)
                        {
                            item.GroupKey = QueuedSectionIndex;
                            item.GroupName = AppStrings.GroupHeaderQueuedTasks;

                            TaskItemSource.Insert(0, item);
                        }
                    }
                }
                finally
                {
                    _lockerListUpdate.Set();
                }

                LoadTasksFinished();
            }
        }

        /// <summary>
        /// The fetch runs on the calling thread; the layout choice and the list filling run on the
        /// main thread. An exception thrown while fetching ends loading, so the busy flags are
        /// cleared.
        /// </summary>
        private async Task LoadTasks()
        {
            try
            {
                IsDataInitializing = true;
                var tasks = await TaskViewService.GetTasks();

                Device.BeginInvokeOnMainThread(async () =>
                {
                    var activeTaskView = await GetActiveTaskView();

                    // Without an active view, the fetched tasks are dropped.
                    if (activeTaskView == null)
                    {
                        return;
                    }

                    // Switches layouts only when the one that fits the view type is not already
                    // shown: reporting-location views use one list, every other type uses the
                    // other.
                    if ((activeTaskView.TaskViewType == TaskViewTypeVm.ReportingLocationTasks && !IsReportingLocationTaskShow)
                        || (activeTaskView.TaskViewType != TaskViewTypeVm.ReportingLocationTasks && !IsTaskShow))
                    {
                        IsReportingLocationTaskShow = activeTaskView.TaskViewType == TaskViewTypeVm.ReportingLocationTasks;
                        IsTaskShow = !IsReportingLocationTaskShow;
                        OnInitTaskListUI?.Invoke();
                    }

                    // Queued tasks are inserted before the fetched page is added, so they stay in
                    // front of it.
                    if (_queuedTasks.Count > 0)
                    {
                        FillQueuedTaskList();
                    }

                    if (tasks?.Count > 0)
                    {
                        await FillTaskList(tasks);
                    }
                    else
                    {
                        // An empty or null page means there is nothing further to page in.
                        IsTaskListMoreLoadAvailable = false;
                        LoadTasksFinished();
                    }
                });
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                Console.WriteLine(ex.StackTrace);

                LoadTasksFinished();
            }
        }

        /// <summary>
        /// The grouping is picked from the saved options. A due-date filter of "upcoming" splits
        /// tasks by date; a Tag sort gives critical, per-date and no-due-date sections; anything
        /// else gives critical and other sections. The finally block always ends loading.
        /// </summary>
        private async Task FillTaskList(IList<TaskViewTask> data)
        {
            try
            {
                var tasks = Mapper.Map<IList<TaskViewTask>, IList<TaskViewTaskVm>>(data).ToList();
                var taskViewVm = await TaskViewService.GetOptions();
                var dueValue = taskViewVm.GetValuesFilter("duedate")?.FirstOrDefault();

                // Without a due-date filter value, the error is tracked and nothing is added,
                // though loading still ends in finally.
                if (string.IsNullOrWhiteSpace(dueValue))
                {
                    new ArgumentNullException().TrackError("Due value for the TasView is NULL");
                    return;
                }

                if (TaskItemSource == null)
                {
                    TaskItemSource = new ObservableList<TaskViewTaskVm>();
                }

                if (dueValue.Equals("upcoming"))
                {
                    GroupTasksByUpcoming(tasks);
                }
                else if (taskViewVm.Sorting.SortType == Services.App.Models.Common.TaskSortingType.Tag)
                {
                    GroupTasksByDueDate(tasks);
                }
                else
                {
                    GroupTasksByCritical(tasks);
                }

                // A full page (at least PAGE_SIZE rows) means another page may exist. Example:
                // with a PAGE_SIZE of 50, 50 rows enable loading more and 49 do not.
                IsTaskListMoreLoadAvailable = data?.Count >= ElasticFacet.PAGE_SIZE;
            }
            catch (Exception ex)
            {
                ex.TrackError();
            }
            finally
            {
                LoadTasksFinished();
            }
        }

        private void GroupTasksByUpcoming(IList<TaskViewTaskVm> tasks)
        {
            // A missing due date becomes DateTime.MinValue here, which is before today, so such
            // tasks land in the due/overdue section.
            var pastOrTodayTasks = tasks.Where(x => x.DueDate.GetValueOrDefault().Date <= DateTime.Now.Date).ToList();
            if (pastOrTodayTasks.Count > 0)
            {
                foreach (TaskViewTaskVm item in pastOrTodayTasks)
                {
                    item.GroupKey = CriticalSectionIndex;
                    item.GroupName = AppStrings.GroupHeaderDueOverdueTasks;
                }

                TaskItemSource.AddRange(pastOrTodayTasks);
            }

            // Every task not due by today goes to the upcoming section, after the due and overdue
            // ones.
            var futureTasks = tasks.Except(pastOrTodayTasks).ToList();

            if (futureTasks.Count > 0)
            {
                foreach (TaskViewTaskVm item in futureTasks)
                {
                    item.GroupKey = UpcommingSectionIndex;
                    item.GroupName = AppStrings.GroupHeaderUpcommingTasks;
                }

                TaskItemSource.AddRange(futureTasks);
            }
        }

        private void GroupTasksByDueDate(IList<TaskViewTaskVm> tasks)
        {
            var criticalTasks = tasks.Where(x => x.IsCritical).ToList();
            if (criticalTasks.Count > 0)
            {
                foreach (var item in criticalTasks)
                {
                    item.GroupKey = CriticalSectionIndex;
                    item.GroupName = AppStrings.GroupHeaderCriticalTasks;

                    TaskItemSource.Add(item);
                }
            }

            var normalTasks = tasks.Except(criticalTasks).ToList();
            // The next key follows the last listed task that is not in the no-due-date section, so
            // paged-in date groups continue after earlier ones. It falls back to the critical key
            // when there is none.
            int index = TaskItemSource.LastOrDefault(x => x.GroupKey != NoDueDateSectionIndex)?.GroupKey ?? CriticalSectionIndex;
            // The key is raised once here and once more for each group. Example: the last key is 2
            // (critical tasks present), so the first date group gets 4 and the next one 5.
            index++;

            // Tasks are grouped by their full DueDate value, and each group is headed by that date
            // formatted as a date.
            var taskGroups = normalTasks.Where(x => x.DueDate.HasValue).GroupBy(g => g.DueDate ?? DateTime.MaxValue).Select(s => new Tuple<string, IEnumerable<TaskViewTaskVm>>(s.Key.ToDateTimeFormat(DateTimeFormatType.DateFormat), s))
                .ToList();

            foreach (var group in taskGroups)
            {
                index++;
                // Only groups that pass this list check and are not empty are given keys and
                // added; the key is still raised for the others.
                if (group.Item2 is IList<TaskViewTaskVm> tasksList && tasksList.Count > 0)
                {
                    foreach (var item in tasksList)
                    {
                        item.GroupKey = index;
                        item.GroupName = group.Item1;
                    }

                    TaskItemSource.AddRange(tasksList);
                }
            }

            // Tasks with no due date share one section that ends the page.
            var tasksWithoutDueDate = normalTasks.Where(x => !x.DueDate.HasValue).ToList();
            if (tasksWithoutDueDate.Count > 0)
            {
                foreach (var item in tasksWithoutDueDate)
                {
                    item.GroupKey = NoDueDateSectionIndex;
                    item.GroupName = AppStrings.NoDueDate;
                }

                TaskItemSource.AddRange(tasksWithoutDueDate);
            }
        }

        /// <summary>
        /// The critical tasks are added first and then all others under the "more" header, each
        /// list keeping the order it came in.
        /// </summary>
        private void GroupTasksByCritical(IList<TaskViewTaskVm> tasks)
        {
            var criticalTasks = tasks.Where(x => x.IsCritical).ToList();
            if (criticalTasks.Count > 0)
            {
                foreach (var item in criticalTasks)
                {
                    item.GroupKey = CriticalSectionIndex;
                    item.GroupName = AppStrings.GroupHeaderCriticalTasks;

                    TaskItemSource.Add(item);
                }
            }

            var normalTasks = tasks.Except(criticalTasks).ToList();
            if (normalTasks.Count > 0)
            {
                foreach (var item in normalTasks)
                {
                    item.GroupKey = MoreSectionIndex;
                    item.GroupName = AppStrings.GroupHeaderMoreTasks;

                    TaskItemSource.Add(item);
                }
            }
        }

        private void LoadTasksFinished()
        {
            // Clears every loading flag and sets IsDataAvailable from whether any rows are listed;
            // that includes queued rows.
            IsTaskListMoreLoading = false;
            IsDataInitializing = false;
            IsDataAvailable = TaskItemSource?.Count > 0;
            IsRefreshing = false;

            OnPropertyChanged(nameof(IsTaskListUpdating));

            // With nothing selected, the split page is updated on the main thread, which opens the
            // first task or the empty stub.
            if (SelectedTaskItem == null)
            {
                Device.BeginInvokeOnMainThread(async () => await UpdateSplitPage());
            }

            // Releases the next deferred-action notification that is waiting on _lockerListSync.
            _lockerListSync.Set();
        }

        #endregion

        #region Other methods

        /// <summary>
        /// Takes an object so it can be used as a close callback, as OpenSort does. Calls made
        /// while the list is updating are ignored; otherwise a full reload starts on a background
        /// thread.
        /// </summary>
        public void RefreshData(object param = null)
        {
            if (IsTaskListUpdating)
            {
                return;
            }

            Task.Run(LoadData);
        }

        /// <summary>
        /// The saved options are reset to the first page of PAGE_SIZE rows before anything is
        /// cleared. The rows are then cleared and the loading stub shown on the main thread, so
        /// that step may run after this method returns.
        /// </summary>
        private async Task ClearData(bool isCleanSearch = true)
        {
            IsTaskListMoreLoadAvailable = false;
            IsTaskListMoreLoading = false;
            IsDataAvailable = false;

            var options = await TaskViewService.GetOptions();
            if (options != null)
            {
                options.Skip = 0;
                options.Take = ElasticFacet.PAGE_SIZE;
                // With isCleanSearch false, the current SearchTerm is kept as the search text;
                // with true, the search text is emptied and the search box cleared.
                options.SearchText = isCleanSearch ? string.Empty : SearchTerm;

                await TaskViewService.SaveOptions(options);
            }

            if (isCleanSearch)
            {
                ClearSearch();
            }

            Device.BeginInvokeOnMainThread(async () =>
            {
                TaskItemSource?.Clear();
                await NavigationService.AddStubLoadingToDetail(PageBarType.NavigationBar);
            });
        }

        /// <summary>
        /// Runs only when another page may exist and no update is in progress.
        /// </summary>
        public override void LoadMoreData()
        {
            if (!IsTaskListMoreLoadAvailable || IsTaskListUpdating)
            {
                return;
            }

            IsTaskListMoreLoading = true;

            Task.Run(async () =>
            {
                try
                {
                    var options = await TaskViewService.GetOptions();
                    // Queued rows were never fetched from the server, so they are left out of the
                    // offset. Example: 55 rows listed, 5 of them queued, gives Skip 50. Math.Max
                    // keeps the offset from going below 0.
                    options.Skip = Math.Max(0, TaskItemSource.Count - _queuedTasks.Count);
                    options.Take = ElasticFacet.PAGE_SIZE;

                    await TaskViewService.SaveOptions(options);
                    await LoadTasks();
                }
                catch (Exception ex)
                {
                    // Only the load-more flag is cleared on error; the rows already listed stay.
                    ex.TrackError();
                    IsTaskListMoreLoading = false;
                }
            });
        }

        private void OnDeferredActionsStateChanged(IEnumerable<BaseDeferredAction> newdata)
        {
            Task.Run(async () =>
            {
                // The fresh local task list is compared with _queuedTasks; a difference in
                // structure marks the queue as changed.
                var taskList = Mapper.Map<IList<CorporateTask>, List<TaskViewTaskVm>>(await CorporateTaskService.GetAllLocal(TaskType.None));

                _isQueueTasksChanged = _isQueueTasksChanged || !_queuedTasks.IsCollectionsStructureEquals(taskList);

                // If the list has not signalled _lockerListSync within 10 seconds, this
                // notification is dropped; the changed flag stays set for the next one.
                if (!_lockerListSync.WaitOne(10000))
                {
                    return;
                }

                try
                {
                    if (!_lockerListUpdate.WaitOne(10000))
                    {
                        return;
                    }
                    _lockerListUpdate.Reset();

                    if (_isQueueTasksChanged)
                    {
                        lock (_lockerListMerge)
                        {
                            // The merged list replaces _queuedTasks while _lockerListUpdate is
                            // held reset, so FillQueuedTaskList cannot read it halfway through.
                            _queuedTasks = _queuedTasks.Merge(taskList);
                        }
                    }
                }
                finally
                {
                    _lockerListUpdate.Set();
                }

                // The list is only touched once the queue has stopped processing or some action
                // has finished; otherwise _lockerListSync stays signalled.
                if (!DeferredActionService.IsQueueInProcessing() || newdata.Any(x => x.Status == DeferredActionStatus.Finished))
                {
                    // Held reset until LoadTasksFinished runs, through the refresh or the queued
                    // fill below. In the initializing case it is the running load that sets it
                    // again.
                    _lockerListSync.Reset();
                    if (IsDataInitializing)
                    {
                        IsDataInitializing = false;
                    }
                    else if (_isQueueTasksChanged)
                    {
                        _isQueueTasksChanged = false;
                        // An empty queue means queued rows may have become real tasks, so the
                        // whole list is reloaded; otherwise only the queued rows are inserted.
                        if (_queuedTasks.Count == 0)
                        {
                            RefreshData();
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(FillQueuedTaskList);
                        }
                    }
                    else
                    {
                        // With nothing changed, the handle is signalled again at once so later
                        // notifications do not wait.
                        _lockerListSync.Set();
                    }
                }
            });
        }

        private void ToggleViewMenu()
        {
            if (IsTaskListUpdating)
            {
                return;
            }
            IsViewMenuShown = !IsViewMenuShown;
        }

        #endregion

        private async Task CreateTask()
        {
            IsViewMenuShown = false;

            // Without quick or distributed creation permission, this only closes the view menu.
            if (!PermissionService.HasQuickTaskCreatorPermissions() && !PermissionService.HasDistributedTaskCreatorPermissions())
            {
                return;
            }

            await NavigationService.OpenModalAsync<CreateTaskViewModel>(null, initVm =>
            {
                initVm.CanSeeTaskTypeToggle = true;
                initVm.PageBar = PageBarType.NavigationBar;
                // The created task is passed on to the creation list. A close result that is not a
                // CorporateTaskVm arrives as null.
                initVm.OnCloseCallback = param => OpenTaskCreationList(param as CorporateTaskVm);
            });
        }

        private async Task OpenTaskViewOptions()
        {
            if (IsTaskListUpdating)
            {
                return;
            }

            var vm = await NavigationService.OpenModalAsync<TaskViewOptionsViewModel>();
            // The callback is set after the modal has opened. On close the toolbar is rebuilt,
            // since the due-date filter may have changed, and the list is refreshed.
            vm.OnCloseCallback = async o =>
            {
                await SetupToolBar();
                RefreshData();
            };
        }

        private async Task OpenViewSelector()
        {
            IsViewMenuShown = false;

            // The selector lists the current TaskViewList with search turned off, and the chosen
            // item comes back through SelectTaskView.
            await NavigationService.OpenModalAsync<MarkedItemSelectorViewModel>(new SimpleLocalSearchDataProvider(async args => await Task.Run(() => TaskViewList)),
                initVm =>
                {
                    initVm.SearchEnabled = false;
                    initVm.BarTitle = AppStrings.ChangeView;
                    initVm.OnCloseCallback = SelectTaskView;
                    initVm.EmptyListPlaceholder = AppStrings.NoDataFound;
                });
        }

        /// <summary>
        /// The saved options are reset before the argument is checked, even when the call then
        /// returns early. A view is only switched when the argument is a view whose id differs from
        /// the stored active one.
        /// </summary>
        public async void SelectTaskView(object param)
        {
            IsViewMenuShown = false;
            var options = await TaskViewService.ResetOptions();

            if (!(param is TaskViewItemVm taskView) || options.ActiveTaskViewId == taskView.Id)
            {
                return;
            }

            await SetActiveTaskView(taskView);
        }

        private async Task OpenSort()
        {
            if (IsTaskListUpdating)
            {
                return;
            }

            var vm = await NavigationService.OpenModalAsync<SortingViewModel>(null, initVm =>
            {
                initVm.SortingDataProvider = new TaskSortingDataProvider(initVm);
            });
            // When a sorting page was opened, closing it reloads the list with the new sort.
            if (vm != null)
            {
                vm.OnCloseCallback = RefreshData;
            }
        }
    }
}
