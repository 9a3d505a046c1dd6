/*
 * Drives a tabbed list of created tasks, with advanced, recurring and quick tabs, plus paging,
 * throttled search, filtering, sorting and a split detail page on landscape tablets. Setting
 * ActiveTab refreshes the three selection flags and, outside initialization, starts LoadData on
 * the thread pool. LoadData resets the paging state, reads display options and statistics, shows
 * locally queued tasks and then requests the first server page through LoadTasks, which runs page
 * fetches one after another on a dedicated scheduler thread. LoadData, Search and LoadMoreData
 * share _throttleCts, so a newer reload or search cancels results that are still pending. Task
 * changes pushed by CorporateTaskService reach UpdateItem, which inserts, replaces or removes rows
 * according to IsTaskMatched and the current display options.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Concurrency;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using AutoMapper;
using Newtonsoft.Json;
using Splat;
using Syncfusion.ListView.XForms;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Models.Tasks.CorporateTasks;
using ZennoVex.Models.Tasks.TaskLists;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Models.Tasks.TaskLists;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Services;
using ZennoVex.Services.App.Services.DeferredActions;
using ZennoVex.Services.App.Services.Tasks;
using ZennoVex.Services.App.Services.Tasks.TaskLists;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Utilities.Device;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.MainPage;
using ZennoVex.ViewModels.MainPage.StubPages;
using ZennoVex.ViewModels.Tasks.CorporateTasks.CorporateTaskDetail;
using ZennoVex.ViewModels.Tasks.TaskCreationList.Filtering;
using ZennoVex.ViewModels.Tasks.CreateEdit;
using ZennoVex.ViewModels.Sorting;
using ZennoVex.ViewModels.Sorting.DataProvider;
using Xamarin.Forms;

namespace ZennoVex.ViewModels.Tasks.TaskCreationList
{
    public class TaskCreationListViewModel : CachingBaseViewModel
    {
        /// <summary>
        /// Number of items requested per server page; a page that comes back with exactly this many
        /// items is the sign that another page may exist.
        /// </summary>
        const int PageSize = 50;

        /// <summary>
        /// Written directly by LoadData, not through SearchTerm, so that resetting it does not
        /// start a second search.
        /// </summary>
        private string _searchTerm = string.Empty;

        private AdvancedTasksStatusStatistic _advancedTasksStatistic;
        private RecurringTasksStatusesStatistic _recurringTasksStatistic;
        private QuickTasksStatusStatistic _quickTasksStatistic;
        private TaskListItemVm _selectedTaskItem;
        /// <summary>
        /// Set to true when the search term changes and back to false in LoadFinished and
        /// SearchTap, so it stays true while a search load is running.
        /// </summary>
        private bool _isSearchKeyboardLock;
        private CreationTaskTypes _activeTab;
        private bool _isTasksTabSelected = true;
        private bool _isRecurringTasksTabSelected;
        private bool _isQuickTasksTabSelected;
        /// <summary>
        /// Number of server items already loaded, used as the offset of the next page request.
        /// Example: after two full pages it is 100, so the next call asks for items starting at
        /// 100. Locally queued tasks are not counted, and ClearData resets it to 0.
        /// </summary>
        private int _count;
        /// <summary>
        /// Replaced by a new ObservableCollection on every ClearData, so views must bind through
        /// the TaskItemSource property, not hold on to this instance.
        /// </summary>
        private ObservableCollection<TaskListItemVm> _taskItemSource = new ObservableList<TaskListItemVm>();

        /// <summary>
        /// Each of these services is resolved from the Splat locator on every access rather than
        /// being stored.
        /// </summary>
        private ITaskListService TaskListService => Locator.Current.GetService<ITaskListService>();
        private ICorporateTaskService CorporateTaskService => Locator.Current.GetService<ICorporateTaskService>();
        private IDeferredActionService DeferredActionService
            => Locator.Current.GetService<IDeferredActionService>();


        /// <summary>
        /// The setter also raises TasksTabLabel, because the label text is built from this
        /// statistic.
        /// </summary>
        public AdvancedTasksStatusStatistic AdvancedTasksStatistic
        {
            get { return _advancedTasksStatistic; }
            set
            {
                _advancedTasksStatistic = value;
                OnPropertyChanged(nameof(AdvancedTasksStatistic));
                OnPropertyChanged(nameof(TasksTabLabel));
            }
        }

        /// <summary>
        /// Also raises RecurringTasksTabLabel, whose count comes from this statistic.
        /// </summary>
        public RecurringTasksStatusesStatistic RecurringTasksStatistic
        {
            get { return _recurringTasksStatistic; }
            set
            {
                _recurringTasksStatistic = value;
                OnPropertyChanged(nameof(RecurringTasksStatistic));
                OnPropertyChanged(nameof(RecurringTasksTabLabel));
            }
        }

        /// <summary>
        /// Also raises QuickTasksTabLabel, whose count comes from this statistic.
        /// </summary>
        public QuickTasksStatusStatistic QuickTasksStatistic
        {
            get { return _quickTasksStatistic; }
            set
            {
                _quickTasksStatistic = value;
                OnPropertyChanged(nameof(QuickTasksStatistic));
                OnPropertyChanged(nameof(QuickTasksTabLabel));
            }
        }

        /// <summary>
        /// Worked out again on every read; callers raise its change notification after the
        /// statistic or the list changes.
        /// </summary>
        public string QuickTasksTabLabel
        {
            get { return GetQuickTasksTabLabel(); }
            
        }

        public string TasksTabLabel
        {
            get { return GetTasksTabLabel(); }
            
        }

        public string RecurringTasksTabLabel
        {
            get { return GetRecurringTasksTabLabel(); }
        }

        /// <summary>
        /// The task whose detail page was opened through OpenTask. The detail close callback sets
        /// it back to null, and OrientationChanged uses it to choose between reopening the split
        /// page and restoring the selection.
        /// </summary>
        protected TaskListItemVm ModifiedTaskItem { get; set; }

        public TaskListItemVm SelectedTaskItem
        {
            get => _selectedTaskItem;
            set
            {
                _selectedTaskItem = value;
                OnPropertyChanged(nameof(SelectedTaskItem));
            }
        }

        /// <summary>
        /// True only when the last page fetched was full; LoadMoreData and PerformTaskLoading both
        /// stop requesting once it is false.
        /// </summary>
        public bool IsTaskListMoreLoadAvailable { get; set; }

        QuickTaskListDisplayOptions QuickTasksDisplayOptions { get; set; }

        AdvancedTaskListDisplayOptions AdvancedTasksDisplayOptions { get; set; }
        RecurringTaskListDisplayOptions RecurringTasksDisplayOptions { get; set; }
        /// <summary>
        /// Advanced options when the tasks tab is selected and quick options otherwise, which
        /// includes the recurring tab.
        /// </summary>
        IAssigneeDisplayOptions AssigneeDisplayOptions => IsTasksTabSelected ? (IAssigneeDisplayOptions)AdvancedTasksDisplayOptions : QuickTasksDisplayOptions;


        public string SearchTerm
        {
            get => _searchTerm;
            set
            {
                // An unchanged term is ignored, so assigning the same text again does not restart
                // the throttle.
                if (_searchTerm == value)
                {
                    return;
                }

                _searchTerm = value;
                // The lock is raised before the throttled search begins and is released by
                // LoadFinished once the load completes.
                IsSearchKeyboardLock = true;
                Search();
                OnPropertyChanged(nameof(SearchTerm));
            }
        }

        public bool IsSearchKeyboardLock
        {
            get => _isSearchKeyboardLock;
            set
            {
                _isSearchKeyboardLock = value;
                OnPropertyChanged(nameof(IsSearchKeyboardLock));
            }
        }

        public bool IsMoreLoading { get; set; }
        public bool IsAdvancedTasksTabAvailable => PermissionService.HasAdvancedTaskCreationAndDistributionPermissions();
        public bool IsQuickTasksTabAvailable => PermissionService.HasQuickTaskCreatorPermissions();
        /// <summary>
        /// When exactly one of the advanced and quick tabs is allowed, tabs are shown only if the
        /// recurring tab is also allowed; when both or neither are allowed, the advanced permission
        /// decides. Example: advanced only plus recurring gives true, advanced plus quick gives
        /// true, quick only without recurring gives false.
        /// </summary>
        public bool CanSeeTabs => IsAdvancedTasksTabAvailable ^ IsQuickTasksTabAvailable ? IsRecurringTasksTabAvailable : IsAdvancedTasksTabAvailable;

        public CreationTaskTypes ActiveTab
        {
            get => _activeTab;
            set
            {
                // Re-selecting the current tab returns early, so it does not reload the list.
                if (value == _activeTab)
                {
                    return;
                }

                _activeTab = value;
                // The selection flags are updated before ActiveTab is announced, so bound views
                // see flags that already match the new tab.
                UpdateActiveTab();
                OnPropertyChanged(nameof(ActiveTab));
            }
        }

        public bool IsTasksTabSelected
        {
            get { return _isTasksTabSelected; }
            set
            {
                _isTasksTabSelected = value;
                OnPropertyChanged("IsTasksTabSelected");
            }
        }

        public bool IsRecurringTasksTabSelected
        {
            get { return _isRecurringTasksTabSelected; }
            set
            {
                _isRecurringTasksTabSelected = value;
                OnPropertyChanged("IsRecurringTasksTabSelected");
            }
        }

        public bool IsRecurringTasksTabAvailable => PermissionService.HasRecurringTaskCreatorPermissions();


        public bool IsQuickTasksTabSelected
        {
            get { return _isQuickTasksTabSelected; }
            set
            {
                _isQuickTasksTabSelected = value;
                OnPropertyChanged(nameof(IsQuickTasksTabSelected));
            }
        }

        public ObservableCollection<TaskListItemVm> TaskItemSource
        {
            get { return _taskItemSource; }
            set
            {
                _taskItemSource = value;
                OnPropertyChanged(nameof(TaskItemSource));
            }
        }

        public bool IsCreatingTaskAvailable =>
            PermissionService.HasQuickTaskCreatorPermissions() || PermissionService.HasAdvancedTaskCreationAndDistributionPermissions();


        public Action OnInitTaskListUI { get; set; }

        #region commands

        /// <summary>
        /// Each read builds a new LockedCommand around the handler.
        /// </summary>
        public ICommand LoadMoreCommand => new LockedCommand(LoadMoreData);
        public ICommand OpenTaskCommand => new LockedCommand(OpenTask);
        public ICommand CreateTaskCommand => new LockedCommand(CreateTask);
        public ICommand SearchTapCommand => new LockedCommand(SearchTap);
        public ICommand OnTasksTabSelected => new LockedCommand(TabsSelected);
        public ICommand OnTasksTabSelectNext => new LockedCommand(TabsSelectNext);
        public ICommand OnTasksTabSelectPrev => new LockedCommand(TabsSelectPrev);
        #endregion

        /// <summary>
        /// The bar title is set here once; OpenTask passes it to the detail page as the back title.
        /// </summary>
        public TaskCreationListViewModel()
        {
            BarTitle = AppStrings.TaskCreation;
        }

        /// <summary>
        /// Single-thread event loop that runs every LoadTasks job in order, one at a time.
        /// </summary>
        private EventLoopScheduler Scheduler = new EventLoopScheduler();
        /// <summary>
        /// LoadData and Search each swap in a new source and cancel the old one. Loads that
        /// captured the old token then drop their results, so only the newest reload or search
        /// fills the list.
        /// </summary>
        private CancellationTokenSource _throttleCts = new CancellationTokenSource();

        public override void Dispose()
        {
            // The view callback is cleared so that the disposed view model no longer calls into
            // the view.
            OnInitTaskListUI = null;
            base.Dispose();
        }

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);
            AddApiStateListenerToService(TaskListService);

            // When the tabs are hidden, the first permitted tab is chosen, in the order advanced,
            // quick, recurring.
            if (!CanSeeTabs)
            {
                if (IsAdvancedTasksTabAvailable)
                {
                    ActiveTab = CreationTaskTypes.Task;
                }
                else if (IsQuickTasksTabAvailable)
                {
                    ActiveTab = CreationTaskTypes.QuickTask;
                }
                else if (IsRecurringTasksTabAvailable)
                {
                    ActiveTab = CreationTaskTypes.RecurringTask;
                }
            }

            // Falls back to the advanced tab when no permission picked a tab. Each ActiveTab
            // assignment goes through UpdateActiveTab, which starts a load only when
            // IsInitializing is false.
            if (ActiveTab == CreationTaskTypes.None)
            {
                ActiveTab = CreationTaskTypes.Task;
            }

            // Corporate task changes from the service are mapped to list items and handed to
            // UpdateItem.
            Subscribe<CorporateTask, TaskListItemVm>(CorporateTaskService, UpdateItem);
        }

        /// <summary>
        /// The three statistics are fetched one after another. Each setter raises its tab label, so
        /// the labels refresh as the values arrive.
        /// </summary>
        private async Task LoadStatistics()
        {
            QuickTasksStatistic = await TaskListService.GetQuickTasksStatistic();
            AdvancedTasksStatistic = await TaskListService.GetAdvancedTasksStatistic();
            RecurringTasksStatistic = await TaskListService.GetRecurringTasksStatistic();
        }

        public override async Task LoadData()
        {
            await base.LoadData();
            // Cancels any pending throttled search or earlier load and installs a fresh token
            // before the list is cleared.
            Interlocked.Exchange(ref _throttleCts, new CancellationTokenSource()).Cancel();

            // Paging counters are reset at once, while the collection swap is posted to the main
            // thread.
            ClearData();
            AdvancedTasksDisplayOptions = await TaskListService.GetAdvancedTaskListDisplayOptions();
            QuickTasksDisplayOptions = await TaskListService.GetQuickTaskListDisplayOptions();
            RecurringTasksDisplayOptions = await TaskListService.GetRecurringTaskListDisplayOptions();
            await LoadStatistics();

            // Assigned to the field so that the SearchTerm setter and its search are bypassed; the
            // notification is raised by hand so the search box clears.
            _searchTerm = string.Empty;
            OnPropertyChanged(nameof(SearchTerm));

            // Local queued tasks are posted to the list before the first server page is requested.
            await AddQueuedTasks();
            await LoadTasks(_throttleCts.Token);
        }

        private async Task AddQueuedTasks()
        {
            // Runs on the thread pool. Failures are tracked and not rethrown, so a local storage
            // error still lets the server load go on.
            await Task.Run(async () =>
            {
                try
                {
                    List<CorporateTask> taskList;

                    // The recurring tab keeps local recurring tasks. The other tabs filter on
                    // IsQuickTask against the quick-tab flag, so the tasks tab receives every
                    // local task whose IsQuickTask is false.
                    if (ActiveTab == CreationTaskTypes.RecurringTask)
                    {
                        taskList =
                            (await CorporateTaskService.GetAllLocal(TaskType.None))
                            .Where(task => task.IsRecurringTask)
                            .ToList();
                    }
                    else
                    {
                        taskList =
                            (await CorporateTaskService.GetAllLocal(TaskType.None))
                            .Where(task => task.IsQuickTask == IsQuickTasksTabSelected)
                            .ToList();
                    }

                    List<TaskListItemVm> newItems = Mapper.Map<IList<CorporateTask>, List<TaskListItemVm>>(taskList);
                    // The collection is bound to the UI, so the new rows are added on the main
                    // thread.
                    Device.BeginInvokeOnMainThread(() => { TaskItemSource.AddNewRange(newItems); });
                }
                catch (Exception e)
                {
                    e.TrackError();
                }
            });
        }

        /// <summary>
        /// Builds a cold task that starts only when the scheduler reaches it, so awaiting it also
        /// waits for loads queued earlier. PerformTaskLoading fetches synchronously, so the
        /// returned task completes once the fetch and mapping are done, while the list update it
        /// posts runs later on the main thread.
        /// </summary>
        private Task LoadTasks(CancellationToken cancellationToken = default)
        {
            var task = new Task(async () => { await PerformTaskLoading(cancellationToken); });
            Scheduler.Schedule(() =>
            {
                try
                {
                    task.Start();
                    // Blocks the scheduler thread until this load has fetched its page, so the
                    // next queued load cannot overlap it. Exceptions are only tracked.
                    task.GetAwaiter().GetResult();
                }
                catch (Exception exception)
                {
                    exception.TrackError();
                }
            });
            return task;
        }

        private Task PerformTaskLoading(CancellationToken cancellationToken = default)
        {
            // Skips the request when a newer load cancelled this one, or when an earlier page was
            // short. Example: pages of 50 and then 23 leave _count at 73 with more-available
            // false, so nothing further is requested. The first load always passes because _count
            // is 0.
            if (cancellationToken.IsCancellationRequested || _count > 0 && !IsTaskListMoreLoadAvailable)
            {
                LoadFinished();
                return Task.CompletedTask;
            }


            try
            {
                // Stays true until LoadFinished, which runs on every path below.
                IsDataInitializing = true;
                List<TaskListItemVm> tasks;

                // Service calls block with GetResult on the scheduler thread, requesting PageSize
                // items from offset _count filtered by SearchTerm. The recurring endpoint is used
                // when neither of the other tabs is selected.
                if (IsTasksTabSelected)
                {
                    tasks = Mapper
                        .Map<
                            IList<TaskListItem>, List<TaskListItemVm>>(TaskListService
                            .GetAdvancedTasks(_count, PageSize, SearchTerm)
                            .GetAwaiter().GetResult());
                }
                else if (IsQuickTasksTabSelected)
                {
                    tasks = Mapper
                        .Map<
                            IList<TaskListItem>, List<TaskListItemVm>>(TaskListService
                            .GetQuickTasks(_count, PageSize, SearchTerm)
                            .GetAwaiter().GetResult());
                }
                else
                {
                    tasks = Mapper
                        .Map<
                            IList<TaskListItem>, List<TaskListItemVm>>(TaskListService
                            .GetReccuringTasks(_count, PageSize, SearchTerm)
                            .GetAwaiter().GetResult());
                }

                // Results are applied on the main thread, where the bound collection lives.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // A newer LoadData or Search cancelled this token during the fetch, so the
                    // page is dropped and neither the counters nor the flags change here.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        Console.WriteLine("GetTasks Canceled");
                        return;
                    }

                    // Example: a full page of 50 moves _count from 0 to 50 and keeps
                    // more-available true. A null or empty result leaves _count unchanged and sets
                    // more-available to false.
                    _count += tasks?.Count ?? 0;
                    IsTaskListMoreLoadAvailable = tasks?.Count == PageSize;
                    try
                    {
                        if (tasks?.Count > 0)
                        {
                            TaskItemSource.AddNewRange(tasks);
                        }
                    }
                    finally
                    {
                        // Runs even if adding the rows throws, so the split page, IsDataAvailable
                        // and the loading flags never stay stale. IsDataAvailable also counts
                        // local queued rows.
                        await UpdateSplitPage();
                        IsDataAvailable = _taskItemSource.Count != 0;
                        LoadFinished();
                    }

                    // Labels are raised again because the statistics or display options may have
                    // changed during the load.
                    OnPropertyChanged(nameof(QuickTasksTabLabel));
                    OnPropertyChanged(nameof(TasksTabLabel));
                    OnPropertyChanged(nameof(RecurringTasksTabLabel));
                });
            }
            catch (Exception exception)
            {
                // A failed fetch is tracked and the loading state cleared, with the list left as
                // it was.
                exception.TrackError();
                LoadFinished();
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Counters and flags are reset on the caller's thread, so the next page request starts
        /// from offset 0. The new collection, the view reset callback and the loading stub in the
        /// detail pane are posted to the main thread.
        /// </summary>
        private void ClearData()
        {
            IsTaskListMoreLoadAvailable = false;
            _count = 0;
            IsDataAvailable = false;

            Device.BeginInvokeOnMainThread(async () =>
            {
                TaskItemSource = new ObservableCollection<TaskListItemVm>();
                OnInitTaskListUI?.Invoke();
                await NavigationService.AddStubLoadingToDetail();
            });
        }

        void TabsSelected(object param)
        {
            // The command parameter carries the tab name as text, converted to CreationTaskTypes.
            ActiveTab = param.ToString().ConvertToEnum<CreationTaskTypes>();
        }

        /// <summary>
        /// Steps forward through the order tasks, recurring (only if permitted), quick. The quick
        /// tab has no next tab, so it stays where it is.
        /// </summary>
        private void TabsSelectNext()
        {
            if (IsTasksTabSelected)
            {
                if (IsRecurringTasksTabAvailable)
                {
                    ActiveTab = CreationTaskTypes.RecurringTask;
                }
                else
                {
                    ActiveTab = CreationTaskTypes.QuickTask;
                }
            }
            else
            {
                if (IsRecurringTasksTabSelected)
                {
                    ActiveTab = CreationTaskTypes.QuickTask;
                }
            }
        }

        /// <summary>
        /// Steps backward through the order quick, recurring (only if permitted), tasks. The tasks
        /// tab has no previous tab.
        /// </summary>
        private void TabsSelectPrev()
        {
            if (IsQuickTasksTabSelected)
            {
                if (IsRecurringTasksTabAvailable)
                {
                    ActiveTab = CreationTaskTypes.RecurringTask;
                }
                else
                {
                    ActiveTab = CreationTaskTypes.Task;
                }
            }
            else
            {
                if (IsRecurringTasksTabSelected)
                {
                    ActiveTab = CreationTaskTypes.Task;
                }
            }
        }

        /// <summary>
        /// Exactly one flag ends up true unless the tab is None. The reload runs on the thread pool
        /// without being awaited, and it is skipped during initialization.
        /// </summary>
        private void UpdateActiveTab()
        {
            IsTasksTabSelected = ActiveTab == CreationTaskTypes.Task;
            IsRecurringTasksTabSelected = ActiveTab == CreationTaskTypes.RecurringTask;
            IsQuickTasksTabSelected = ActiveTab == CreationTaskTypes.QuickTask;

            if (ActiveTab != CreationTaskTypes.None && !IsInitializing)
            {
                Task.Run(LoadData);
            }
        }

        /// <summary>
        /// Each call cancels the previous throttle and waits 1000 ms on a new token. The
        /// continuation runs only if the delay ran to completion. Example: typing "a" and then "ab"
        /// within a second cancels the first delay, so only "ab" reloads. The token is read again
        /// inside the continuation, so the load uses whichever source is current at that moment.
        /// </summary>
        private void Search()
        {
            try
            {
                Interlocked.Exchange(ref _throttleCts, new CancellationTokenSource()).Cancel();
                Task.Delay(TimeSpan.FromMilliseconds(1000), _throttleCts.Token).ContinueWith(async x =>
                    {
                        ClearData();
                        await LoadTasks(_throttleCts.Token);
                    },
                    CancellationToken.None,
                    TaskContinuationOptions.OnlyOnRanToCompletion,
                    SynchronizationContext.Current != null
                        ? TaskScheduler.FromCurrentSynchronizationContext()
                        : TaskScheduler.Current);
            }
            catch (Exception exception)
            {
                exception.TrackError();
            }
        }

        /// <summary>
        /// Does nothing while a more-load is running or after a short page. IsMoreLoading is
        /// cleared once LoadTasks has fetched its page, which can happen before the rows appear on
        /// the main thread.
        /// </summary>
        public override async void LoadMoreData()
        {
            Console.WriteLine($"======= == = = = =LoadMoreData");
            if (!IsTaskListMoreLoadAvailable || IsMoreLoading)
            {
                return;
            }

            try
            {
                IsMoreLoading = true;
                await LoadTasks(_throttleCts.Token);
            }
            finally
            {
                IsMoreLoading = false;
            }
        }

        /// <summary>
        /// Clears both the loading flag and the search keyboard lock, so a finished or cancelled
        /// load unlocks search input.
        /// </summary>
        private void LoadFinished()
        {
            IsDataInitializing = false;
            IsSearchKeyboardLock = false;
        }

        /// <summary>
        /// The toolbar holds one menu button whose action sheet offers filtering and sorting.
        /// Cancel, or any other answer, changes nothing.
        /// </summary>
        public override Task SetupToolBar()
        {
            ToolbarItems.Clear();

            var moreItem = new ToolbarButtonItem()
            {
                Source = "bar_icon_menu.png",
                OnTap = async () =>
                {
                    var res = await UserDialogs.Instance.ActionSheetAsync(AppStrings.TaskOptions, AppStrings.Cancel,
                        null, null, AppStrings.FilterTasks, AppStrings.SortTasks);
                    if (res == AppStrings.FilterTasks)
                    {
                        await OpenFilter();
                    }
                    else if (res == AppStrings.SortTasks)
                    {
                        await OpenSort();
                    }
                },
                ItemAutomationId = "ToolbarButtonItemMore",
                ItemAutomationName = AppStrings.More
            };

            ToolbarItems.Add(moreItem);

            return Task.CompletedTask;
        }

        /// <summary>
        /// The filtering strategy is chosen by tab and wraps that tab's current display options.
        /// InvalidateDisplayOptions handles the result when the modal closes.
        /// </summary>
        private async Task OpenFilter()
        {
            object viewModel;
            if (IsTasksTabSelected)
            {
                viewModel = new AdvancedTaskListFilteringStrategy(AdvancedTasksDisplayOptions);
            }
            else if (IsQuickTasksTabSelected)
            {
                viewModel = new QuickTaskListFilteringStrategy(QuickTasksDisplayOptions);
            }
            else
            {
                viewModel = new RecurringTaskListFilteringStrategy(RecurringTasksDisplayOptions);
            }


            var filteringVm = await NavigationService.OpenModalAsync<FilterTaskCreationListViewModel>(viewModel);
            if (filteringVm != null)
            {
                filteringVm.OnCloseCallback = InvalidateDisplayOptions;
                filteringVm.AlwaysNotifyClose = true;
            }
        }

        /// <summary>
        /// Each options type that matches is stored and persisted. Any non-null result reloads the
        /// list, while a null result only saves the three current option sets again and keeps the
        /// list as it is.
        /// </summary>
        async void InvalidateDisplayOptions(object options)
        {
            var advanced = options as AdvancedTaskListDisplayOptions;
            if (advanced != null)
            {
                AdvancedTasksDisplayOptions = advanced;
                await TaskListService.SaveAdvancedTaskListDisplayOptions(advanced);
            }

            var quick = options as QuickTaskListDisplayOptions;
            if (quick != null)
            {
                QuickTasksDisplayOptions = quick;
                await TaskListService.SaveQuickTaskListDisplayOptions(quick);
            }

            var recurring = options as RecurringTaskListDisplayOptions;
            if (recurring != null)
            {
                RecurringTasksDisplayOptions = recurring;
                await TaskListService.SaveRecurringTaskListDisplayOptions(recurring);
            }
            
            if(options != null)
            {
                Task.Run(LoadData);
            }
            else
            {
                await TaskListService.SaveAdvancedTaskListDisplayOptions(AdvancedTasksDisplayOptions);
                await TaskListService.SaveQuickTaskListDisplayOptions(QuickTasksDisplayOptions);
                await TaskListService.SaveRecurringTaskListDisplayOptions(RecurringTasksDisplayOptions);
            }
        }

        private async Task OpenSort()
        {
            // The sorting data provider is chosen by tab in the same order as the filters. Closing
            // the sort modal reloads the list, whatever the result.
            SortingViewModel sortingVm = await NavigationService.OpenModalAsync<SortingViewModel>(null, initVm =>
            {
                initVm.SortingDataProvider = IsTasksTabSelected ? (object)new AdvancedTaskListSortingDataProvider(initVm) 
                    : (IsQuickTasksTabSelected ? new QuickTaskListSortingDataProvider(initVm) 
                        : new RecurringTaskListSortingDataProvider(initVm));
            });

            if(sortingVm != null)
            {
                sortingVm.OnCloseCallback = o =>
                {
                    Task.Run(LoadData);
                };
            }
        }

        /// <summary>
        /// Runs on the main thread. A server copy of a locally created task (LocalId set, IsLocal
        /// false) first removes the local placeholder row, which is found by its local id. Then a
        /// new item that matches is inserted at the top, one that does not match is removed, and a
        /// row that exists and matches is updated in place. The row is replaced only when its
        /// status changed.
        /// </summary>
        protected void UpdateItem(TaskListItemVm newItem)
        {
            if (newItem == null)
                return;

            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    var taskFromList = TaskItemSource.FirstOrDefault(x => Equals(x?.Id, newItem.Id));

                    TaskListItemVm deleteTask = null;
                    if (!string.IsNullOrEmpty(newItem.LocalId) && newItem.IsLocal == false)
                    {
                        deleteTask = TaskItemSource.FirstOrDefault(x => Equals(x?.Id, newItem.LocalId));
                    }

                    if (deleteTask != null)
                    {
                        await RemoveTask(deleteTask);
                        await LoadStatistics();
                    }

                    // Evaluated against the current tab and display options, so a task edited out
                    // of the active filter disappears from the list.
                    var isTaskMatched = IsTaskMatched(newItem);

                    if (taskFromList == null && isTaskMatched)
                    {
                        TaskItemSource.Insert(0, newItem);
                        IsDataAvailable = true;
                        return;
                    }


                    if (!isTaskMatched)
                    {
                        await RemoveTask(newItem);
                        await LoadStatistics();
                        return;
                    }

                    // A non-recurring task that is ready to distribute is shown with the scheduled
                    // status instead.
                    if(newItem.Status == CorporateTaskStatusVm.ReadyToDistribute && !newItem.IsRecurringTask)
                    {
                        newItem.Status = CorporateTaskStatusVm.ScheduledToDistribute;
                    }

                    // Only reached with a non-null taskFromList, because new matching items return
                    // above and non-matching ones return earlier. A previous status of None counts
                    // as no change.
                    var needDisplayOptionInvalidate = taskFromList.Status != CorporateTaskStatusVm.None &&
                                                      taskFromList.Status != newItem.Status;

                    taskFromList.UsersCount = newItem.UsersCount;
                    // The flags and the list of property names passed to CopyPropertiesFrom decide
                    // which values move from the incoming item onto the existing row.
                    taskFromList.CopyPropertiesFrom(newItem, false, false, true,
                        new[]
                        {
                            nameof(TaskListItemVm.DeferredActionIds),
                            nameof(TaskListItemVm.Status),
                            nameof(TaskListItemVm.IsOverdue),
                            nameof(TaskListItemVm.AssignedUsers),
                            nameof(TaskListItemVm.AssignedRole),
                            nameof(TaskListItemVm.Title),
                            nameof(TaskListItemVm.DueDate),
                            nameof(TaskListItemVm.DistributionDate),
                            nameof(TaskListItemVm.IsCritical),
                            nameof(TaskListItemVm.Priority),
                            nameof(TaskListItemVm.Details),
                            nameof(TaskListItemVm.Frequency)
                        });

                    // On a status change the old row is swapped for the new item at the same
                    // index, so its Group is read again. If the row is not found, the index falls
                    // back to 0.
                    if (needDisplayOptionInvalidate)
                    {
                        newItem.OnPropertyChanged(nameof(TaskListItemVm.Group));
                        int removeIdx = _taskItemSource.IndexOf(taskFromList);
                        if (removeIdx < 0)
                        {
                            removeIdx = 0;
                        }

                        TaskItemSource.Remove(taskFromList);
                        TaskItemSource.Insert(removeIdx, newItem);
                        await LoadStatistics();
                    }
                }
                finally
                {
                    // Tab labels are refreshed whatever path above was taken, including early
                    // returns and failures.
                    OnPropertyChanged(nameof(QuickTasksTabLabel));
                    OnPropertyChanged(nameof(TasksTabLabel));
                }
            });
        }

        /// <summary>
        /// Local tasks always match. Otherwise an assignee filter, when set, needs a matching
        /// assigned user id or role id. The quick tab then checks the quick type and status
        /// filters, and every other tab checks the advanced type filter, rejects closed tasks and
        /// compares departments and category. Enum values not listed in a switch add no
        /// restriction.
        /// </summary>
        private bool IsTaskMatched(TaskListItemVm newItem)
        {
            if (newItem.IsLocal)
            {
                return true;
            }

            if (AssigneeDisplayOptions?.AssignedTo?.Id != null &&
                newItem.AssignedUsers?.Any(x => x?.Id.ToIdString() == AssigneeDisplayOptions.AssignedTo.Id) != true &&
                !Equals(newItem.AssignedRole?.Id.ToIdString(), AssigneeDisplayOptions.AssignedTo.Id))
            {
                return false;
            }

            if (IsQuickTasksTabSelected)
            {
                // Example: with the User type, only TaskToUser items pass; with the Role type,
                // None, Individual and Communication pass.
                switch (QuickTasksDisplayOptions.Type.Value)
                {
                    case QuickTaskType.Role:
                        if (newItem.TaskType != TaskTypeVm.None && newItem.TaskType != TaskTypeVm.Individual &&
                            newItem.TaskType != TaskTypeVm.Communication)
                        {
                            return false;
                        }

                        break;
                    case QuickTaskType.User:
                        if (newItem.TaskType != TaskTypeVm.TaskToUser)
                        {
                            return false;
                        }

                        break;
                    case QuickTaskType.VisitFollowUp:
                        if (newItem.TaskType != TaskTypeVm.VisitFollowUp &&
                            newItem.TaskType != TaskTypeVm.VisitFollowUpToRole)
                        {
                            return false;
                        }

                        break;
                    case QuickTaskType.QuickWalk:
                        if (newItem.TaskType != TaskTypeVm.QuickWalk && newItem.TaskType != TaskTypeVm.QuickWalkToRole)
                        {
                            return false;
                        }

                        break;
                }

                // Distributed hides closed and completed tasks, while Closed shows only closed
                // ones. Other statuses add no check.
                switch (QuickTasksDisplayOptions.Status.Value)
                {
                    case QuickTaskListStatus.Distributed:
                        if(newItem.Status == CorporateTaskStatusVm.Closed || newItem.Status == CorporateTaskStatusVm.Completed)
                        {
                            return false;
                        }
                        break;
                    case QuickTaskListStatus.Closed:
                        if (newItem.Status != CorporateTaskStatusVm.Closed)
                        {
                            return false;
                        }

                        break;
                }
            }
            else
            {
                // On the tasks and recurring tabs the advanced display options decide the type,
                // department and category checks.
                switch (AdvancedTasksDisplayOptions.Type.Value)
                {
                    case AdvancedTaskType.Roles:
                        if (newItem.TaskType != TaskTypeVm.None && newItem.TaskType != TaskTypeVm.Individual &&
                            newItem.TaskType != TaskTypeVm.Communication)
                        {
                            return false;
                        }

                        break;
                    case AdvancedTaskType.Users:
                        if (newItem.TaskType != TaskTypeVm.TaskToUser)
                        {
                            return false;
                        }

                        break;
                    case AdvancedTaskType.StoreVisits:
                        if (newItem.TaskType != TaskTypeVm.StoreVisit)
                        {
                            return false;
                        }

                        break;
                }

                if (newItem.Status == CorporateTaskStatusVm.Closed)
                {
                    return false;
                }

                if (AdvancedTasksDisplayOptions.CorporateDepartment?.Id != null)
                {
                    if (!Equals(newItem.CorporateDepartment?.Id, AdvancedTasksDisplayOptions.CorporateDepartment.Id))
                    {
                        return false;
                    }
                }

                if (AdvancedTasksDisplayOptions.CorporateDepartment?.Id != null)
                {
                    if (!Equals(newItem.CorporateDepartment?.Id, AdvancedTasksDisplayOptions.CorporateDepartment.Id))
                    {
                        return false;
                    }
                }

                if (AdvancedTasksDisplayOptions.DistributionDepartment?.Id != null)
                {
                    if (!Equals(newItem.DistributionDepartment?.Id,
                        AdvancedTasksDisplayOptions.DistributionDepartment.Id))
                    {
                        return false;
                    }
                }

                // The category filter is compared with the item's Type id.
                if (AdvancedTasksDisplayOptions.Category?.Id != null)
                {
                    if (!Equals(newItem.Type?.Id, AdvancedTasksDisplayOptions.Category.Id))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Removes the row only if it is found in the list. For server tasks the active tab's
        /// counter is decremented in place: DistributedCount for advanced and quick, DraftsCount
        /// for recurring. Because the statistic object is mutated rather than replaced, its label
        /// is raised by hand.
        /// </summary>
        private async Task RemoveTask(TaskListItemVm deleteTask)
        {
            var removeIdx = TaskItemSource.IndexOf(deleteTask);
            if (removeIdx >= 0 && removeIdx < TaskItemSource.Count)
            {
                TaskItemSource.RemoveAt(removeIdx);
                if (deleteTask.IsLocal == false)
                {
                    if (IsTasksTabSelected)
                    {
                        AdvancedTasksStatistic.DistributedCount--;
                        OnPropertyChanged(nameof(TasksTabLabel));

                    }
                    else if (IsRecurringTasksTabSelected)
                    {
                        RecurringTasksStatistic.DraftsCount--;
                        OnPropertyChanged(nameof(RecurringTasksTabLabel));
                    }
                    else
                    {
                        QuickTasksStatistic.DistributedCount--;
                        OnPropertyChanged(nameof(QuickTasksTabLabel));
                    }
                }

                // The split page is refreshed after a half-second pause, and IsDataAvailable goes
                // false once the list is empty.
                await Task.Delay(500);
                await UpdateSplitPage();

                if (TaskItemSource.Count == 0)
                {
                    IsDataAvailable = false;
                }
            }
        }

        /// <summary>
        /// Creation is allowed only with quick or advanced creator permission.
        /// </summary>
        private async Task CreateTask()
        {
            if (IsCreatingTaskAvailable)
            {
                await CreateNewTask();
            }
        }

        /// <summary>
        /// The creation modal opens preset to the current tab's task type and can still toggle the
        /// type.
        /// </summary>
        private async Task CreateNewTask()
        {
            await NavigationService.OpenModalAsync<CreateTaskViewModel>(null, initVm =>
            {
                initVm.CanSeeTaskTypeToggle = true;
                if (IsQuickTasksTabSelected)
                {
                    initVm.ActiveTaskType = CreationTaskTypes.QuickTask;
                }

                else if (IsTasksTabSelected)
                {
                    initVm.ActiveTaskType = CreationTaskTypes.Task;
                }
                else if (IsRecurringTasksTabSelected)
                {
                    initVm.ActiveTaskType = CreationTaskTypes.RecurringTask;
                }

                initVm.PageBar = PageBarType.NavigationBar;
                initVm.OnCloseCallback = newTask =>
                {
                    if (newTask is CorporateTaskVm vm)
                    {
                        // _activeTab is reset to None through the field, so the ActiveTab
                        // assignment that follows always counts as a change. UpdateActiveTab then
                        // reloads the list even when the new task belongs to the tab already
                        // shown.
                        ClearData();
                        _activeTab = CreationTaskTypes.None;
                        if (vm.IsQuickTask)
                        {
                            ActiveTab = CreationTaskTypes.QuickTask;
                        }
                        else if (vm.IsRecurringTask)
                        {
                            ActiveTab = CreationTaskTypes.RecurringTask;
                        }
                        else
                        {
                            ActiveTab = CreationTaskTypes.Task;
                        }
                    }
                };
            });
        }

        /// <summary>
        /// Re-runs the throttled search with the current term, which the SearchTerm setter skips
        /// because the text is unchanged, and unlocks the keyboard first.
        /// </summary>
        private void SearchTap()
        {
            IsSearchKeyboardLock = false;
            Search();
        }

        /// <summary>
        /// Shows the plain title until both the statistic and the status filter are loaded; after
        /// that it shows the count for the selected status inside the bracketed pattern.
        /// </summary>
        private string GetTasksTabLabel()
        {
            if (AdvancedTasksStatistic == null || AdvancedTasksDisplayOptions?.Status == null)
            {
                return AppStrings.Tasks;
            }

            return StringHelper.Format(AppStrings.TasksWithBracketsPattern,
                AdvancedTasksStatistic.GetCountFor(AdvancedTasksDisplayOptions.Status.Value));
        }

        /// <summary>
        /// Same rule as the tasks label, using the recurring statistic and the recurring status
        /// filter.
        /// </summary>
        private string GetRecurringTasksTabLabel()
        {
            if (RecurringTasksStatistic == null || RecurringTasksDisplayOptions?.Status == null)
            {
                return AppStrings.Recurring;
            }

            return StringHelper.Format(AppStrings.RecurringTasksWithBracketsPattern,
                RecurringTasksStatistic.GetCountFor(RecurringTasksDisplayOptions.Status.Value));
        }

        /// <summary>
        /// Same rule as the tasks label, using the quick statistic and the quick status filter.
        /// </summary>
        private string GetQuickTasksTabLabel()
        {
            if (QuickTasksStatistic == null || QuickTasksDisplayOptions?.Status == null)
            {
                return AppStrings.QuickTasks;
            }

            return StringHelper.Format(AppStrings.QuickTasksWithBracketsPattern,
                QuickTasksStatistic.GetCountFor(QuickTasksDisplayOptions.Status.Value));
        }

        /// <summary>
        /// Accepts list tap arguments, where only record rows open, or a list item passed directly,
        /// as UpdateSplitPage does. On landscape tablets the row is also marked as selected. The
        /// detail type is set from the communication, store visit and recurring flags in that order
        /// and is left unset otherwise.
        /// </summary>
        private async Task OpenTask(object param)
        {
            if (param == null)
            {
                return;
            }

            TaskListItemVm task;
            if (param is Syncfusion.ListView.XForms.ItemTappedEventArgs args)
            {
                if (args.ItemType != ItemType.Record)
                {
                    return;
                }

                task = (TaskListItemVm)args.ItemData;
            }
            else
            {
                task = param as TaskListItemVm;
            }

            if (task == null)
            {
                return;
            }

            if (DeviceService.IsLandscapeTabletMode)
            {
                Device.BeginInvokeOnMainThread(() => { SelectedTaskItem = task; });
            }

            ModifiedTaskItem = task;
                
            await NavigationService.OpenAsync<CorporateTaskDetailViewModel>(task.Id, model =>
            {
                model.BackPageTitle = BarTitle;
                if (task.IsCommunication)
                {
                    model.TaskType = TaskTypes.CommunicationsTask;
                }
                else if (task.IsStoreVisit)
                {
                    model.TaskType = TaskTypes.StoreVisitTask;
                }
                else if (task.IsRecurringTask)
                {
                    model.TaskType = TaskTypes.RecurringTask;
                }

                model.OnTaskDeleted = OnTaskDeleted;
                model.AlwaysNotifyClose = true;
                // Clearing ModifiedTaskItem on close lets OrientationChanged reopen the split page
                // later.
                model.OnCloseCallback = o => { ModifiedTaskItem = null; };
            });
        }

        /// <summary>
        /// Called by the detail page after a delete. If no row has the id, RemoveTask finds nothing
        /// and the list stays the same.
        /// </summary>
        async void OnTaskDeleted(string corporateTaskId)
        {
            TaskListItemVm removeTask = TaskItemSource.FirstOrDefault(x => Equals(x?.Id, corporateTaskId));
            await RemoveTask(removeTask);
        }

        /// <summary>
        /// Acts only on a landscape tablet while this list is the active menu page and is active.
        /// It opens the selected task, or the first row, in the detail pane, or shows the empty
        /// stub.
        /// </summary>
        public async Task UpdateSplitPage()
        {
            if (!DeviceService.IsLandscapeTabletMode || NavigationService.ActiveMenuType != GetType() || !IsActive)
            {
                return;
            }

            var selected = SelectedTaskItem ?? TaskItemSource.FirstOrDefault();
            if (selected != null)
            {
                await OpenTask(selected);
            }
            else
            {
                await NavigationService.AddStubEmptyToDetail(StubEmptyDetailTypes.Empty);
            }
        }

        /// <summary>
        /// Automatic reload is skipped while deferred task-creation actions are still queued, so
        /// the list is not rebuilt before they are sent.
        /// </summary>
        protected override async void OnAutoReload()
        {
            if (await DeferredActionService.CountAllByStrategyId(DeferredActionType.CorporateTaskCreation
                    .ToStrategyId()) == 0)
            {
                base.OnAutoReload();
            }
        }

        /// <summary>
        /// On a landscape tablet with no detail opened from the list, the split page is refreshed.
        /// Otherwise the selection is restored to the task whose detail is open, or cleared when
        /// none is open.
        /// </summary>
        public override void OrientationChanged()
        {
            base.OrientationChanged();
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (DeviceService.IsLandscapeTabletMode && ModifiedTaskItem == null)
                {
                    await UpdateSplitPage();
                }
                else
                {
                    SelectedTaskItem = ModifiedTaskItem;
                }
            });
        }
    }
}
