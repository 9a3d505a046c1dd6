/*
 * Runs a dashboard screen that shows a list of boards: task, location-task, department-task,
 * reporting-location, knowledge-base and tool boards. It copies the active board's section data
 * into collections the view binds to. OnInitialized waits briefly and then calls InitBoardList,
 * which builds the boards from the dashboard service and navigates to the start board. Setting
 * CurrentBoardIndex runs BoardUpdated, which marks exactly one board activated and calls
 * ReloadData; that records the board and section ids and fires a throttled LoadBoardData, which
 * asks the board to reload. Boards report back through DataUpdated or DataLoadMoreUpdated, which
 * copy results on the main thread only while the recorded ids still match the current board.
 * IsLoadingListData, guarded by a lock, marks a list load in flight from SetLoadingData until one
 * of those callbacks clears it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Splat;
using Syncfusion.ListView.XForms;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Models.Dashboard;
using ZennoVex.Models.Dashboard.Department;
using ZennoVex.Models.Dashboard.Tools;
using ZennoVex.Models.KnowledgeBase;
using ZennoVex.Models.Tasks;
using ZennoVex.Models.Tasks.CorporateTasks;
using ZennoVex.Models.TaskViews;
using ZennoVex.Resources;
using ZennoVex.Services.Api.Core;
using ZennoVex.Services.App.Models.Dashboards;
using ZennoVex.Services.App.Models.UserProfile;
using ZennoVex.Services.App.Services.Dashboards;
using ZennoVex.Services.App.Services.KnowledgeBase;
using ZennoVex.Services.Utilities.Device;
using ZennoVex.Templates.Panels;
using ZennoVex.ViewModels.ActivityFeed;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Dashboard.Boards;
using ZennoVex.ViewModels.KnowledgeBase.KbArticleDetail;
using ZennoVex.ViewModels.MainPage.StubPages;
using ZennoVex.ViewModels.Popups.Selectors;
using ZennoVex.ViewModels.Popups.Selectors.DataProvider;
using ZennoVex.ViewModels.Popups.Selectors.DataProvider.Common;
using ZennoVex.ViewModels.Popups.Selectors.Models;
using ZennoVex.ViewModels.TaskViews;
using ZennoVex.ViewModels.Tasks.CreateEdit;
using Xamarin.Forms;

namespace ZennoVex.ViewModels.Dashboard
{
    /// <summary>
    /// Builds on the shared task-list view model, reusing its TaskItemSource, search, task opening
    /// and split-page hooks, and adds board selection and per-board data routing on top of them.
    /// </summary>
    public class DashboardViewModel : BaseTasksListViewModel
    {
        /// <summary>
        /// Boards in the order the dashboard service lists them, keeping only the types
        /// InitBoardList accepts. CurrentBoardIndex indexes into this list.
        /// </summary>
        private ObservableCollection<BaseBoardViewModel> _boardList = new ObservableCollection<BaseBoardViewModel>();
        /// <summary>
        /// Index of the current board in BoardList. Any value outside 0 to Count - 1 makes
        /// CurrentBoard null.
        /// </summary>
        private int _currentBoardIndex;

        /// <summary>
        /// Guards _isLoadingListData, which is read and written both from Task.Run work and from
        /// main-thread callbacks.
        /// </summary>
        private readonly object _lockerIsLoadingListData = new object();
        private bool _isLoadingListData;

        private ObservableCollection<ToolCategoryVm> _toolCategorySource = new ObservableCollection<ToolCategoryVm>();
        private ObservableCollection<ToolVm> _toolSource = new ObservableCollection<ToolVm>();
        /// <summary>
        /// Filled only while IsDepartmentView is true. DataUpdated sets it to null first and then
        /// copies the task board's departments into a new collection.
        /// </summary>
        private ObservableCollection<TaskDepartmentVm> _taskDepartmentSource;
        private TaskDepartmentVm _selectedTaskDepartment;
        private bool _isDepartmentView;

        /// <summary>
        /// Typed as object because knowledge-base section data is passed through unchanged rather
        /// than copied into a typed collection.
        /// </summary>
        private object _articlesSource;
        private KbArticleVm _selectedArticle;

        /// <summary>
        /// These three flags pick the empty placeholder. Each setter clears the other two when set
        /// to true, so the setters never leave more than one of them true.
        /// </summary>
        private bool _isTaskEmptyVisible;
        private bool _isToolEmptyVisible;
        private bool _isKbEmptyVisible;

        private bool _isBackPanelVisible;
        private bool _isMenuPopupVisible;
        private bool _isBoardInitialized;
        /// <summary>
        /// Set by Search and consumed once by LoadBoardData, which hands it to the board and resets
        /// it to false.
        /// </summary>
        private bool isOngoingSearch;
        private ObservableCollection<BoardViewItem> _popupMenuItems = new ObservableCollection<BoardViewItem>();

        /// <summary>
        /// Merges bursts of ReloadData calls into one LoadBoardData. DataUpdated also checks
        /// IsPending, so it drops results while a newer load is still queued.
        /// </summary>
        private readonly ThrottleActionHelper _throttleLoadBoardData = new ThrottleActionHelper();
        /// <summary>
        /// Board id and activated-section id recorded by ReloadData. IsActiveBoardIsRefreshed
        /// compares them with the current board to discard late results from a board or section the
        /// user has left.
        /// </summary>
        private string _refreshedBoardId = string.Empty;
        private string _refreshedBoardSectionId = string.Empty;
        /// <summary>
        /// Used only on Android when the start board is the last of several. InitBoardList first
        /// navigates to the second-to-last board and sets this flag; the next DataUpdated then
        /// moves to the last board and clears it.
        /// </summary>
        private bool needToSwitchToLastOnDroid;

        /// <summary>
        /// Resolved from the Splat locator on every access rather than stored in a field.
        /// </summary>
        private IDashboardService DashboardService => Splat.Locator.Current.GetService<IDashboardService>();
        private IKnowledgeBaseService KnowledgeBaseService => Splat.Locator.Current.GetService<IKnowledgeBaseService>();

        protected override string TaskDetailsBackPageTitle => AppStrings.Dashboard;

        public ObservableCollection<BaseBoardViewModel> BoardList
        {
            get => _boardList;
            // Assigning a new list also raises IsStubBoardVisible, whose value depends on the
            // list's count.
            set
            {
                _boardList = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsStubBoardVisible));
            }
        }

        public int CurrentBoardIndex
        {
            get => _currentBoardIndex;
            // Runs BoardUpdated on every assignment, even an unchanged index, so setting it always
            // clears the search and reloads the current board.
            set
            {
                // Clamps large values to Count, which is still outside the valid range. Example:
                // with 3 boards, assigning 5 stores 3, CurrentBoard becomes null and BoardUpdated
                // deactivates every board. A null BoardList stores -1.
                if (BoardList == null || value > BoardList.Count)
                {
                    value = BoardList?.Count ?? -1;
                }

                _currentBoardIndex = value;
                BoardUpdated();
                OnPropertyChanged();
            }
        }
        
        /// <summary>
        /// Returns the board at CurrentBoardIndex when IsWithin accepts the index against 0 and
        /// Count - 1, otherwise null. With an empty list the upper bound passed is -1.
        /// </summary>
        public BaseBoardViewModel CurrentBoard => BoardList != null && CurrentBoardIndex.IsWithin(0, BoardList.Count - 1) ? BoardList[CurrentBoardIndex] : null;

        /// <summary>
        /// Needs either task-creation permission and one of the four task-board types.
        /// Knowledge-base and tool boards never allow a new task here.
        /// </summary>
        public bool IsNewTaskAvailible => (PermissionService.HasQuickTaskCreatorPermissions() || PermissionService.HasAdvancedTaskCreationAndDistributionPermissions()) &&
            (ActiveBoardIsMyTask() || ActiveBoardIsLocationTask() || ActiveBoardIsReportingLocation() || ActiveBoardIsDepartmentTask());

        /// <summary>
        /// Unlike ActiveBoardIsTask, which IsTaskBoardActive uses, this also counts department
        /// boards.
        /// </summary>
        public bool IsTaskShow => ActiveBoardIsMyTask() || ActiveBoardIsLocationTask() || ActiveBoardIsReportingLocation() || ActiveBoardIsDepartmentTask();

        /// <summary>
        /// SetupToolBar reads this to decide whether the location button belongs on the toolbar.
        /// </summary>
        public bool IsLocationTaskShow => ActiveBoardIsLocationTask() || ActiveBoardIsReportingLocation();

        public bool IsReportingLocationShow => ActiveBoardIsReportingLocation();

        public bool IsTaskBoardActive => ActiveBoardIsTask();

        public bool IsKbBoardActive => ActiveBoardIsKb();

        public bool IsDepartmentBoardActive => ActiveBoardIsDepartmentTask();

        public bool IsToolBoardActive => ActiveBoardIsTool();

        public bool IsToolListShow => ActiveBoardIsToolList();

        public bool IsToolCategoryShow => ActiveBoardIsToolCategory();

        public bool IsLoadingListData
        {
            get
            {
                lock (_lockerIsLoadingListData)
                {
                    return _isLoadingListData;
                }
            }

            // The change notification is raised only when the value actually flips, and it is
            // raised while the lock is still held.
            set
            {
                lock (_lockerIsLoadingListData)
                {
                    if(_isLoadingListData != value)
                    {
                        _isLoadingListData = value;
                        OnPropertyChanged();
                    }
                }
            }
        }

        public ObservableCollection<ToolCategoryVm> ToolCategorySource
        {
            get => _toolCategorySource;
            set
            {
                _toolCategorySource = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<ToolVm> ToolSource
        {
            get => _toolSource;
            set
            {
                _toolSource = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<TaskDepartmentVm> TaskDepartmentSource
        {
            get => _taskDepartmentSource;
            set
            {
                _taskDepartmentSource = value;
                OnPropertyChanged();
            }
        }

        public TaskDepartmentVm SelectedTaskDepartment
        {
            get => _selectedTaskDepartment;
            set
            {
                _selectedTaskDepartment = value;
                OnPropertyChanged();
            }
        }

        public bool IsDepartmentView
        {
            get => _isDepartmentView;
            set
            {
                _isDepartmentView = value;
                OnPropertyChanged();
            }
        }

        public object ArticlesSource
        {
            get => _articlesSource;
            set
            {
                _articlesSource = value;
                OnPropertyChanged();
            }
        }

        public KbArticleVm SelectedArticle
        {
            get => _selectedArticle;
            set
            {
                _selectedArticle = value;
                OnPropertyChanged();
            }
        }

        public KbArticleVm OpenedArticle { get; set; }

        /// <summary>
        /// Setting this to false leaves the other two flags untouched. Setting it to true sets them
        /// to false, and those setters receive false, so the chain stops there.
        /// </summary>
        public bool IsTaskEmptyVisible
        {
            get => _isTaskEmptyVisible;
            set
            {
                _isTaskEmptyVisible = value;
                OnPropertyChanged();

                if (_isTaskEmptyVisible)
                {
                    IsToolEmptyVisible = false;
                    IsKbEmptyVisible = false;
                }
            }
        }

        public bool IsToolEmptyVisible
        {
            get => _isToolEmptyVisible;
            set
            {
                _isToolEmptyVisible = value;
                OnPropertyChanged();

                if (_isToolEmptyVisible)
                {
                    IsTaskEmptyVisible = false;
                    IsKbEmptyVisible = false;
                }
            }
        }

        public bool IsKbEmptyVisible
        {
            get => _isKbEmptyVisible;
            set
            {
                _isKbEmptyVisible = value;
                OnPropertyChanged();

                if (_isKbEmptyVisible)
                {
                    IsTaskEmptyVisible = false;
                    IsToolEmptyVisible = false;
                }
            }
        }

        public bool IsSearchPanelVisible
        {
            // True when at least one board exists, the current board is not marked IsNoData and it
            // is not a tool board; a null CurrentBoard counts as having data. Department view then
            // forces the result to false.
            get
            {
                var isVisible = BoardList?.Count > 0 && !(CurrentBoard?.IsNoData ?? false) && !IsToolBoardActive;

                if (isVisible && IsDepartmentView)
                {
                    isVisible = false;
                }

                return isVisible;
            }
        }

        public bool IsBackPanelVisible
        {
            get => _isBackPanelVisible;
            set
            {
                _isBackPanelVisible = value;
                OnPropertyChanged();
            }
        }

        public bool IsMenuPopupVisible
        {
            get => _isMenuPopupVisible;
            set
            {
                _isMenuPopupVisible = value;
                OnPropertyChanged();
                // The override of IsPopoverVisible ORs in this flag, so its notification has to be
                // raised here as well.
                OnPropertyChanged(nameof(IsPopoverVisible));
            }
        }

        /// <summary>
        /// Reports a popover as open when either the base class has one open or the board view menu
        /// is showing.
        /// </summary>
        public override bool IsPopoverVisible => base.IsPopoverVisible || IsMenuPopupVisible;

        public ObservableCollection<BoardViewItem> PopupMenuItems
        {
            get => _popupMenuItems;
            set
            {
                _popupMenuItems = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Always true here, whatever the boards hold.
        /// </summary>
        public override bool IsDataAvailable => true;

        /// <summary>
        /// Shows the no-boards placeholder only outside landscape phone mode and only while
        /// BoardList is empty. It reads BoardList.Count without a null check.
        /// </summary>
        public bool IsStubBoardVisible => !IsLandscapePhoneMode && BoardList.Count == 0;

        /// <summary>
        /// Each of these getters builds a new LockedCommand on every read rather than returning a
        /// stored instance.
        /// </summary>
        public ICommand BoardChangedCommand => new LockedCommand(BoardUpdated);

        public ICommand CreateTaskCommand => new LockedCommand(CreateTask);

        public ICommand ToolSelectCommand => new LockedCommand(ToolSelect);

        public ICommand PopupMenuSelectCommand => new LockedCommand(PopupMenuSelect);

        public ICommand OpenArticleCommand => new LockedCommand(OpenArticle);

        public ICommand OpenTaskDepartmentCommand => new LockedCommand(OpenTaskDepartment);

        public ICommand BackPanelTapCommand => new LockedCommand(BackPanelTap);

        /// <summary>
        /// Both callbacks are set to null in Dispose. DataUpdated invokes OnInitTaskListUI before
        /// it refills the sources.
        /// </summary>
        public Action OnInitTaskListUI { get; set; }
        public Action OnBoardActivate { get; set; }

        public event EventHandler<SubTaskListEventArgs> SubtaskShowRequested;

        public TaskViewTaskVm TaskItemModel { get; set; }

        public int? PopupItemIndex { get; set; }

        public DashboardViewModel()
        {
            BarTitle = AppStrings.Dashboard;
            IsForcedMenu = true;

            // IsSearchPanelVisible is computed and has no setter, so it raises no notification of
            // its own. These calls link it, through RedeliverPropertyChanges, to the five
            // properties named with it.
            this.RedeliverPropertyChanges(nameof(IsSearchPanelVisible), nameof(IsTaskEmptyVisible));
            this.RedeliverPropertyChanges(nameof(IsSearchPanelVisible), nameof(IsToolEmptyVisible));
            this.RedeliverPropertyChanges(nameof(IsSearchPanelVisible), nameof(IsKbEmptyVisible));
            this.RedeliverPropertyChanges(nameof(IsSearchPanelVisible), nameof(IsLoadingListData));
            this.RedeliverPropertyChanges(nameof(IsSearchPanelVisible), nameof(IsDepartmentView));

            // ReloadData triggers this through _throttleLoadBoardData.Run, so the actual load
            // always happens in LoadBoardData.
            _throttleLoadBoardData.OnThrottle = () =>
            {
                LoadBoardData();
            };
        }

        public override void Initialize(object navigationData = null)
        {
            // Registers the API state listener on TaskViewService. IsLoading stays true until
            // InitBoardList clears it on the main thread.
            base.Initialize(navigationData);
            AddApiStateListenerToService(TaskViewService);
            IsLoading = true;
        }

        public override void Dispose()
        {
            // The throttle is disposed first so that no queued LoadBoardData can fire while the
            // boards are being torn down.
            _throttleLoadBoardData.Dispose();
            OnInitTaskListUI = null;
            OnBoardActivate = null;
            // Loops over a ToList copy so the loop is not iterating BoardList itself while each
            // board is disposed.
            foreach (var board in BoardList.ToList())
            {
                board.Dispose();
            }
            base.Dispose();
        }

        public override void OnInitialized()
        {
            // Runs off the calling thread. It waits 500 ms on iOS and 2000 ms on other platforms
            // before building the boards, and logs any failure through TrackError.
            Task.Run(async () =>
            {
                IsLoading = true;

                try
                {
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        await Task.Delay(500);
                    }
                    else
                    {
                        await Task.Delay(2000);
                    }

                    await InitBoardList();
                }
                catch (Exception e)
                {
                    e.TrackError();
                }
                finally
                {
                    // Cleared in finally whether or not initialization succeeded, even though the
                    // main-thread part of InitBoardList may still be queued at that point.
                    IsDataInitializing = false;
                }
            });
        }

        public override async Task LoadData()
        {
            await base.LoadData();

            // If there is no current board, or it is marked IsNoData, the board list is built
            // again; InitBoardList returns at once after its first successful run. Otherwise the
            // current board is refreshed through BoardUpdated.
            if (CurrentBoard?.IsNoData ?? true)
            {
                await InitBoardList();
            }
            else
            {
                BoardUpdated();
            }
        }

        public override async Task<bool> HandleClose()
        {
            // Always returns true. Without an authenticated session the screen closes straight
            // away; otherwise the user is asked to confirm a logout first.
            if(!AccountService.IsAuthenticated())
            {
                return true;
            }
        
            // Logs out only when the user confirms. Choosing Cancel still returns true.
            if (await UserDialogs.Instance.ConfirmAsync(AppStrings.LogoutOfMessage, AppStrings.Warning, AppStrings.Yes, AppStrings.Cancel))
            {
                IsLoading = true;
                await AccountService.Logout(ApiError.None);
            }
            return true;
        }

        public override async Task SetupToolBar()
        {
            // An existing toolbar is kept when the location button's presence already matches
            // IsLocationTaskShow. Example: the button is shown and the user moves to a
            // knowledge-base board, so shown is true and required is false; neither condition
            // holds, and the toolbar is cleared and rebuilt with only the activity button.
            if(ToolbarItems.Count > 0)
            {
                var isLocationButtonShown = ToolbarItems.FirstOrDefault(x => x.Source == "bar_location.png") != null;
                if (isLocationButtonShown && IsLocationTaskShow || !isLocationButtonShown && !IsLocationTaskShow)
                {
                    return;
                }
                ToolbarItems.Clear();
            }

            var buttons = new List<ToolbarButtonItem>();
            if (IsLocationTaskShow)
            {
                var btnLocation = new ToolbarButtonItem
                {
                    Source = "bar_location.png",
                    OnTap = OpenLocationSelector,
                    ItemAutomationId = "ToolbarButtonItemLocation",
                    ItemAutomationName = AppStrings.ChangeLocation
                };
                buttons.Add(btnLocation);
            }

            // The activity icon variant depends on HasNewActivity. A kept toolbar does not
            // re-query it; OpenActivityFeed clears ToolbarItems so that the next call here builds
            // a fresh set.
            var isNewActualAvailable = await DashboardService.HasNewActivity();
            var btnActivity = new ToolbarButtonItem
            {
                Source = isNewActualAvailable ? "bar_icon_activity_new.png" : "bar_icon_activity.png",
                OnTap = OpenActivityFeed,
                ItemAutomationId = "ToolbarButtonItemActivity",
                ItemAutomationName = AppStrings.LatestActivity
            };
            buttons.Add(btnActivity);

            ToolbarItems = new ObservableCollection<ToolbarButtonItem>(buttons);
        }

        /// <summary>
        /// Returns early when there is no current board, so no ids are recorded and no load is
        /// scheduled.
        /// </summary>
        public void ReloadData()
        {
            if (CurrentBoard == null)
            {
                return;
            }

            if (CurrentBoard is BaseTaskBoardViewModel taskBoard)
            {
                // Example: a task board with departments available, no department selected and no
                // active section gives IsDepartmentView true, so the department list is shown
                // instead of tasks.
                IsDepartmentView = taskBoard.IsDepartmentViewAvailable && taskBoard.SelectedDepartment == null && taskBoard.ActivatedSection == null;
                SelectedTaskDepartment = taskBoard.SelectedDepartment;
            }

            SetLoadingData();
            // These ids must be recorded before the throttled load runs, so that
            // IsActiveBoardIsRefreshed can match the results that come back against the board and
            // section asked for here.
            _refreshedBoardId = CurrentBoard?.Id ?? string.Empty;
            _refreshedBoardSectionId = CurrentBoard?.ActivatedSection?.Id ?? string.Empty;
            _throttleLoadBoardData.Run(-1);
        }

        public override void LoadMoreData()
        {
            // activeBoard is captured once so the background work below keeps using the same board
            // even if CurrentBoard changes in the meantime.
            var activeBoard = CurrentBoard;
            if (CurrentBoard?.ActivatedSection == null)
            {
                return;
            }

            // Skips the page load while a full list load or a task-list update is already in
            // progress.
            if (IsTaskListUpdating || IsLoadingListData)
            {
                return;
            }

            // Skips sections that are already fetching or have reported IsLoaded.
            if (activeBoard.ActivatedSection.IsLoading ||
                activeBoard.ActivatedSection.IsLoaded)
            {
                return;
            }

            // Task boards need a non-empty IList already in place before another page is fetched.
            if(IsTaskBoardActive)
            {
                if (!(activeBoard.ActivatedSection.Data is IList items) || items.Count == 0)
                {
                    return;
                }
            }

            // Clears a visible task empty state and marks the list as loading before awaiting the
            // board's own LoadMoreData, which runs the fetch.
            Task.Run(async () =>
            {
                IsTaskListMoreLoading = true;

                if (IsTaskEmptyVisible)
                {
                    IsTaskEmptyVisible = false;
                    SetLoadingData();
                }
                
                await activeBoard.LoadMoreData();

                IsTaskListMoreLoading = false;
            });
        }

        /// <summary>
        /// Returns at once after the first successful run. _isBoardInitialized is set only inside
        /// the main-thread continuation below, after its delays.
        /// </summary>
        private async Task InitBoardList()
        {
            if(_isBoardInitialized)
            {
                return;
            }

            IsLoading = true;
            Device.BeginInvokeOnMainThread(() =>
            {
                NavigationService.AddStubLoadingToDetail(PageBarType.NavigationBar);
            });

            IList<BaseBoardViewModel> boardList = new List<BaseBoardViewModel>();
            BaseBoardViewModel startedBoard = null;
            // Task-type boards are added only when their constructor produced a SelectedView.
            // Knowledge-base and tool boards are always added, and board types not handled by the
            // switch are skipped.
            foreach (var board in await DashboardService.GetBoardList())
            {
                switch (board.BoardType)
                {
                    case DashboardBoards.MyTasks:
                        var myTasks = new TaskBoardViewModel(this);
                        if (myTasks.SelectedView != null)
                        {
                            boardList.Add(myTasks);
                        }
                        break;

                    case DashboardBoards.LocationTasks:
                        var locationTasks = new LocationTaskBoardViewModel(this);
                        if (locationTasks.SelectedView != null)
                        {
                            boardList.Add(locationTasks);
                        }
                        break;

                    case DashboardBoards.DepartmentTasks:
                        var departmentTasks = new DepartmentTaskBoardViewModel(this);
                        if (departmentTasks.SelectedView != null)
                        {
                            boardList.Add(departmentTasks);
                        }
                        break;

                    case DashboardBoards.ReportingLocations:
                        var reportingLocationTasks = new ReportingLocationsBoardViewModel(this);
                        if (reportingLocationTasks.SelectedView != null)
                        {
                            boardList.Add(reportingLocationTasks);
                        }
                        break;

                    case DashboardBoards.KnowledgeBase:
                        boardList.Add(new KbBoardViewModel(this));
                        break;

                    case DashboardBoards.OrganizationTools:
                        boardList.Add(new ToolBoardViewModel(this));
                        break;
                }

                // Takes the last added board whenever the service entry matches the saved start
                // board. Example: MyTasks is added, then LocationTasks is the start board but has
                // no SelectedView and is skipped, so the start board becomes MyTasks.
                if (UserProfileService.Settings.StartSettings.StartedBoard == board.BoardType && boardList.Count > 0)
                {
                    startedBoard = boardList.Last();
                }
            }

            if (boardList.Count > 0)
            {
                if (startedBoard == null)
                {
                    // With no saved match, the first board in the list becomes the start board.
                    startedBoard = boardList.FirstOrDefault();
                }

                // The list is assigned after one 500 ms delay and the stub placeholder is
                // refreshed after another. Example: with three boards on Android and the start
                // board last, the code navigates to index 1 and DataUpdated later moves to index
                // 2.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsLoading = false;
                    SetLoadingData();
                    await Task.Delay(500);

                    BoardList = new ObservableCollection<BaseBoardViewModel>(boardList);
                    await Task.Delay(500);
                    OnPropertyChanged(nameof(IsStubBoardVisible));
                    if (Device.RuntimePlatform == Device.Android && startedBoard.Equals(boardList.Last()) && boardList.Count > 1)
                    {
                        startedBoard = boardList[boardList.Count - 2];
                        needToSwitchToLastOnDroid = true;
                    }
                    NavigateToBoard(startedBoard);

                    _isBoardInitialized = true;
                });
            }
            else
            {
                // With no usable boards, the task empty state and an empty detail stub are shown
                // instead.
                IsTaskEmptyVisible = true;
                IsLoading = false;
                
                SetEmptyDetail();
            }
        }

        public void DataUpdated(BaseBoardViewModel board)
        {
            try
            {
                // Results from a board that is not activated are ignored.
                if (board == null || !board.IsActivated)
                {
                    return;
                }

                SetLoadingData();
                IsTaskEmptyVisible = false;
                IsToolEmptyVisible = false;
                IsKbEmptyVisible = false;
                IsTaskListMoreLoading = false;
            
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // The task list is emptied at once. After 250 ms the results are dropped if
                    // the board or section changed since ReloadData, the board is still loading,
                    // or another throttled load is pending.
                    TaskItemSource = new ObservableList<TaskViewTaskVm>();
                    await Task.Delay(250);

                    if (!IsActiveBoardIsRefreshed() || board.IsLoading || _throttleLoadBoardData.IsPending)
                    {
                        return;
                    }

                    // UpdatePanelVisible recomputes IsDepartmentView from the board before the
                    // branch below reads it.
                    PopupMenuItems = board.ViewList;
                    UpdatePanelVisible();
                    OnInitTaskListUI?.Invoke();

                    if (IsDepartmentView)
                    {
                        TaskDepartmentSource = null;
                        if (board is BaseTaskBoardViewModel taskBoard)
                        {
                            TaskDepartmentSource = new ObservableCollection<TaskDepartmentVm>(taskBoard.Departments);
                        }
                    }
                    else
                    {
                        // The tool and article sources are reset, and the method stops if the
                        // board has no active section or that section is still loading.
                        ToolCategorySource = null;
                        ToolSource = null;
                        ArticlesSource = null;
                        if (board.ActivatedSection == null || board.ActivatedSection.IsLoading)
                        {
                            return;
                        }

                        // Only a non-empty IList is copied, and data that does not match the
                        // expected element type leaves its source null. Tool boards go by section
                        // id, while knowledge-base data is passed through as is.
                        if ((board.ActivatedSection.Data as IList)?.Count > 0)
                        {
                            if (IsToolCategoryShow)
                            {
                                if (board.ActivatedSection.Data is IList<ToolCategoryVm> toolCategoryData)
                                {
                                    ToolCategorySource = new ObservableCollection<ToolCategoryVm>(toolCategoryData);
                                }
                            }
                            else if (IsToolListShow)
                            {
                                if (board.ActivatedSection.Data is IList<ToolVm> toolData)
                                {
                                    ToolSource = new ObservableCollection<ToolVm>(toolData);
                                }
                            }
                            else if (IsKbBoardActive)
                            {
                                ArticlesSource = board.ActivatedSection.Data;
                            }
                            else
                            {
                                IsTaskEmptyVisible = false;
                                if (board.ActivatedSection.Data is IList<TaskViewTaskVm> taskData)
                                {
                                    TaskItemSource = new ObservableList<TaskViewTaskVm>(taskData);
                                }
                            }
                        }
                    }

                    // The empty state follows the branch taken above. ArticlesSource is set only
                    // for non-empty data, so an empty knowledge-base section leaves it null and
                    // IsKbEmptyVisible becomes true.
                    if (IsDepartmentView)
                    {
                        IsTaskEmptyVisible = TaskDepartmentSource == null || !TaskDepartmentSource.Any();
                    }
                    else if (IsToolBoardActive)
                    {
                        if (IsToolCategoryShow)
                        {
                            IsToolEmptyVisible = ToolCategorySource == null || !ToolCategorySource.Any();
                        }
                        else
                        {
                            IsToolEmptyVisible = ToolSource == null || !ToolSource.Any();
                        }
                    }
                    else if (IsKbBoardActive)
                    {
                        IsKbEmptyVisible = ArticlesSource == null;
                    }
                    else
                    {
                        IsTaskEmptyVisible = TaskItemSource == null || !TaskItemSource.Any();
                    }

                    // The load is over. Either the deferred Android switch to the last board runs,
                    // or the split-page detail is refreshed.
                    IsLoadingListData = false;

                    if (needToSwitchToLastOnDroid)
                    {
                        NavigateToBoard(BoardList.Last());
                        needToSwitchToLastOnDroid = false;
                    }
                    else
                    {
                        await UpdateSplitPage();
                    }
                });
            }
            catch (Exception e)
            {
                e.TrackError();
            }
        }

        /// <summary>
        /// Runs on the main thread. It ignores null input, a board that is not activated, and
        /// results from a board or section the user has since left.
        /// </summary>
        public void DataLoadMoreUpdated(BaseBoardViewModel board, List<TaskViewTaskVm> data)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (board == null || data == null || !board.IsActivated)
                {
                    return;
                }

                if (!IsActiveBoardIsRefreshed() || !board.IsActivated)
                {
                    return;
                }

                if(board.ActivatedSection != null)
                {
                    // When the first id of the section's data matches the first id of the new
                    // page, the list is treated as a full reload and replaced. Example: the
                    // section starts with task A and data starts with A, so it is replaced; if
                    // data starts with B, it is appended.
                    if (((List<TaskViewTaskVm>)board.ActivatedSection.Data)?.FirstOrDefault()?.Id == data.FirstOrDefault()?.Id)
                    {
                        TaskItemSource = new ObservableList<TaskViewTaskVm>(data);
                    }
                    else if(data != null && data.Any())
                    {
                        TaskItemSource?.AddRange(data);
                    }
                }

                // A null TaskItemSource gives a null count, so IsTaskEmptyVisible becomes false
                // rather than true.
                IsTaskEmptyVisible = TaskItemSource?.Count == 0;
                IsLoadingListData = false;
                IsTaskListMoreLoading = false;
            });
        }

        /// <summary>
        /// Example: ReloadData ran on board X with section S, then the user moved to board Y, so
        /// the ids differ and X's late results are dropped. A null CurrentBoard passes null to
        /// Equals, which gives false. A missing section compares as the empty string.
        /// </summary>
        private bool IsActiveBoardIsRefreshed()
        {
            return _refreshedBoardId.Equals(CurrentBoard?.Id) && _refreshedBoardSectionId.Equals(CurrentBoard?.ActivatedSection?.Id ?? string.Empty);
        }

        public void ClearData()
        {
            // Marks a load as in flight first. The clearing itself runs on the main thread after a
            // 16 ms delay, and any failure is logged through TrackError.
            SetLoadingData();
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Task.Delay(16);
                try
                {
                    // Lists are cleared in place, while ArticlesSource is set to null because it
                    // is not a typed collection.
                    TaskItemSource?.Clear();
                    ArticlesSource = null;
                    ToolSource?.Clear();
                    ToolCategorySource?.Clear();

                }
                catch (Exception e)
                {
                    e.TrackError();
                }
            });
        }

        private void BoardUpdated()
        {
            // The search is cleared even when the screen is inactive, before the IsActive check.
            ClearSearch();

            if (!IsActive)
            {
                return;
            }

            UpdatePanelVisible();

            // Exactly one board, the current one, ends up activated; a null CurrentBoard leaves
            // none activated.
            foreach (var board in BoardList)
            {
                board.IsActivated = board == CurrentBoard;
            }

            if (CurrentBoard == null)
            {
                return;
            }

            // The department choice is reset and the board's options are reset before the reload,
            // so switching boards starts from a clean state.
            SelectedTaskDepartment = null;
            CurrentBoard.ResetOptions();
            ReloadData();
        }

        public void NavigateToBoard(BaseBoardViewModel board)
        {
            // Navigating to the board that is already activated does nothing, as does navigating
            // to a board that is not in BoardList.
            if (board == null || board.IsActivated || IsDisposed)
            {
                return;
            }

            if (BoardList.Contains(board))
            {
                CurrentBoardIndex = BoardList.IndexOf(board);
            }
        }

        private void LoadBoardData()
        {
            // Runs on the main thread. It clears the visible data and updates the toolbar before
            // looking at the board.
            Device.BeginInvokeOnMainThread(async () =>
            {
                ClearData();

                var board = CurrentBoard;
                UpdateToolbar();
                
                if (board == null)
                {
                    return;
                }

                board.IsActivated = true;
                // The current search term and the one-shot search flag are passed to the board,
                // and the flag is reset so later loads are not treated as a search.
                board.SearchTerm = SearchTerm;
                board.IsOnGoingSearch = isOngoingSearch;
                isOngoingSearch = false;

                if (board is BaseTaskBoardViewModel taskBoard)
                {
                    // A task board that is marked IsNoData shows an error alert, ends the loading
                    // state and shows the empty state instead of fetching.
                    if (taskBoard.IsNoData)
                    {
                        UserDialogs.Instance.Alert(AppStrings.ErrorDisplayingTasksForDashboard, AppStrings.Error, AppStrings.OK);
                        board.IsLoading = false;
                        IsLoadingListData = false;
                        IsTaskEmptyVisible = true;

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await UpdateSplitPage();
                        });

                        return;
                    }
                }

                // The board reloads on the thread pool and is expected to report back through
                // DataUpdated.
                Task.Run(board.ReloadData);
            });
        }

        private void SetLoadingData()
        {
            // Does nothing while a load is already marked, so the loading stub is added only once
            // per load.
            if (IsLoadingListData)
            {
                return;
            }

            IsLoadingListData = true;

            Device.BeginInvokeOnMainThread(async () =>
            {
                // Skips adding the stub if the view model was disposed before the queued work ran.
                if(IsDisposed)
                {
                    return;
                }

                await NavigationService.AddStubLoadingToDetail(PageBarType.NavigationBar);
            });
        }

        private void SetEmptyDetail()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Shows the empty stub with no bar; used when there are no boards or nothing to
                // show in the split detail.
                var detailTypeView = StubEmptyDetailTypes.Empty;

                await NavigationService.AddStubEmptyToDetail(detailTypeView, PageBarType.None);
            });

        }

        /// <summary>
        /// Excludes department boards. All of these checks compare the exact runtime type, so a
        /// subclass of one of these boards would not match.
        /// </summary>
        private bool ActiveBoardIsTask() => ActiveBoardIsMyTask() || ActiveBoardIsLocationTask() || ActiveBoardIsReportingLocation();

        private bool ActiveBoardIsMyTask() => CurrentBoard?.GetType() == typeof(TaskBoardViewModel);

        private bool ActiveBoardIsLocationTask() => CurrentBoard?.GetType() == typeof(LocationTaskBoardViewModel);

        private bool ActiveBoardIsReportingLocation() => CurrentBoard?.GetType() == typeof(ReportingLocationsBoardViewModel);

        private bool ActiveBoardIsDepartmentTask() => CurrentBoard?.GetType() == typeof(DepartmentTaskBoardViewModel);

        private bool ActiveBoardIsKb() => CurrentBoard?.GetType() == typeof(KbBoardViewModel);

        private bool ActiveBoardIsTool() => CurrentBoard?.GetType() == typeof(ToolBoardViewModel);

        /// <summary>
        /// Tool boards use two sections, told apart by comparing the activated section's id with
        /// fixed id strings.
        /// </summary>
        private bool ActiveBoardIsToolCategory()
        {
            if(!ActiveBoardIsTool())
            {
                return false;
            }

            return CurrentBoard?.ActivatedSection.Id == "ToolBoardSectionCategoryId";
        }

        private bool ActiveBoardIsToolList()
        {
            if (!ActiveBoardIsTool())
            {
                return false;
            }

            return CurrentBoard?.ActivatedSection.Id == "ToolBoardSectionToolId";
        }

        private async Task CreateTask()
        {
            // Checks permissions here, and CreateNewTask then also checks IsNewTaskAvailible,
            // which additionally requires a task-board type.
            if (PermissionService.HasQuickTaskCreatorPermissions() || PermissionService.HasAdvancedTaskCreationAndDistributionPermissions())
            {
                await CreateNewTask();
            }
        }

        private async Task CreateNewTask()
        {
            if (!IsNewTaskAvailible)
            {
                return;
            }

            await NavigationService.OpenModalAsync<CreateTaskViewModel>(null, initVm =>
            {
                initVm.CanSeeTaskTypeToggle = true;
                // When the modal closes, its result goes to OpenTaskCreationList as a
                // CorporateTaskVm, or null if it is any other type.
                initVm.OnCloseCallback = (param) =>
                {
                    OpenTaskCreationList(param as CorporateTaskVm);
                };
            });
        }

        /// <summary>
        /// Accepts a panel tap, a Syncfusion list tap, or a ToolVm passed directly. Tools with a
        /// blank URL are ignored.
        /// </summary>
        private async Task ToolSelect(object param)
        {
            ToolVm toolVm = null;

            if(param is PanelTappedEventArgs args)
            {
                toolVm = (ToolVm)args.Context;
            }
            else
            {
                if(param is Syncfusion.ListView.XForms.ItemTappedEventArgs tappedEventArgs)
                {
                    toolVm = (ToolVm)tappedEventArgs.ItemData;
                }
                else
                {
                    toolVm = param as ToolVm;
                }
            }

            if(toolVm == null || string.IsNullOrWhiteSpace(toolVm.Url))
            {
                return;
            }

            await UrlHelper.OpenUrl(toolVm.Url);
        }

        /// <summary>
        /// Accepts a Xamarin.Forms list tap or a BoardViewItem passed directly.
        /// </summary>
        private void PopupMenuSelect(object param)
        {
            BoardViewItem itemData = null;
            if (param is Xamarin.Forms.ItemTappedEventArgs args)
            {
                itemData = (BoardViewItem)args.Item;
            }
            else
            {
                itemData = param as BoardViewItem;
            }

            if(itemData == null)
            {
                return;
            }

            // The "more" entry on a task board opens the full task-view selector instead of
            // switching the view. On other boards it falls through to SelectView.
            if (itemData.Id == BaseBoardViewModel.MenuPopupMoreId && CurrentBoard is BaseTaskBoardViewModel)
            {
                IsMenuPopupVisible = false;
                OpenTaskViewSelector();
                return;
            }

            SetLoadingData();
            CurrentBoard?.SelectView(itemData);
            IsMenuPopupVisible = false;
        }

        /// <summary>
        /// Maps the service's task views to selectable items, marks the current one, and opens a
        /// non-searchable selector over that fixed list. SelectTaskView handles the choice.
        /// </summary>
        private async void OpenTaskViewSelector()
        {
            if (!(CurrentBoard is BaseTaskBoardViewModel board))
            {
                return;
            }

            var taskViewList = DashboardService.GetTaskViewForTaskBoard(board.TaskViewType);
            var taskViewListItems = new ObservableCollection<TaskViewItemVm>(
                Mapper.Map<IList<Services.App.Models.TaskViews.TaskViewItem>, IList<TaskViewItemVm>>(taskViewList));
            var currentTaskView = taskViewListItems?.FirstOrDefault(x => x.Id == CurrentBoard.SelectedView.Id);
            if (currentTaskView != null)
            {
                currentTaskView.IsMarked = true;
            }

            await NavigationService.OpenModalAsync<MarkedItemSelectorViewModel>(new SimpleLocalSearchDataProvider(async args => await Task.Run(() => taskViewListItems)), initVm =>
            {
                initVm.SearchEnabled = false;
                initVm.BarTitle = AppStrings.ChangeView;
                initVm.OnCloseCallback = SelectTaskView;
                initVm.EmptyListPlaceholder = AppStrings.NoDataFound;
            });
        }

        public void SelectTaskView(object param)
        {
            if (!(CurrentBoard is BaseTaskBoardViewModel board))
            {
                return;
            }

            // Ignores anything that is not a task view item, and the view the service already
            // reports as active.
            if (!(param is TaskViewItemVm taskViewVm) || DashboardService.GetActiveTaskView(board.TaskViewType) == taskViewVm.Id)
            {
                return;
            }

            SetLoadingData();
            CurrentBoard?.SelectView(taskViewVm.Id);
        }

        /// <summary>
        /// Skipped while loading or busy, and sets IsBusy for its whole run so repeated taps are
        /// ignored.
        /// </summary>
        public async Task OpenArticle(object param)
        {
            if (IsLoading || IsBusy)
            {
                return;
            }

            try
            {
                IsBusy = true;
                KbArticleVm articleVm = null;

                if (param is Xamarin.Forms.ItemTappedEventArgs args && args.Item is KbArticleVm eventData1)
                {
                    articleVm = eventData1;
                }
                else
                {
                    articleVm = param as KbArticleVm;
                }

                if (articleVm == null)
                {
                    return;
                }

                // On a landscape tablet the article is also highlighted in the list. OpenedArticle
                // is remembered so UpdateSplitPage can reopen it.
                if (DeviceService.IsLandscapeTabletMode)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        SelectedArticle = articleVm;
                    });
                }

                OpenedArticle = articleVm;

                if (IsKbBoardActive)
                {
                    (CurrentBoard as KbBoardViewModel)?.ReadArticle(articleVm);
                }

                // External articles open in the browser and are marked read through the service.
                // Other articles open in the detail page as a document or an article.
                if (articleVm.IsExternalLink)
                {
                    await UrlHelper.OpenUrl(articleVm.ExternalURL);

                    // Mimic the mark external link event
                    await KnowledgeBaseService.SetArticleRead(articleVm.Id.ToString());
                }
                else
                {
                    var detailVm = await NavigationService.OpenAsync<KbArticleDetailViewModel>(articleVm.Id, init =>
                    {
                        init.BackPageTitle = AppStrings.Dashboard;
                        init.DetailTypeView = articleVm.IsDocument ? KbArticleDetailViewModel.DetailType.Document : KbArticleDetailViewModel.DetailType.Article;
                    }, true);

                    if (detailVm != null)
                    {
                        detailVm.OnCloseCallback = (_) =>
                        {
                        };
                    }
                }

                // If the active section's count has dropped to zero, for example after reading,
                // the knowledge-base empty state is shown.
                if (CurrentBoard?.ActivatedSection?.CountValue == 0)
                {
                    IsKbEmptyVisible = true;
                }
            }
            catch (Exception ex)
            {
                ex.TrackError();
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Skipped while loading or busy, and sets IsBusy for its whole run, like OpenArticle.
        /// </summary>
        public async Task OpenTaskDepartment(object param)
        {
            if (IsLoading || IsBusy)
            {
                return;
            }

            try
            {
                IsBusy = true;
                TaskDepartmentVm departmentVm = null;
                if (param is Syncfusion.ListView.XForms.ItemTappedEventArgs eventData1 && eventData1.ItemData is TaskDepartmentVm taskDepartment)
                {
                    departmentVm = taskDepartment;
                }
                else
                {
                    departmentVm = param as TaskDepartmentVm;
                }

                // Departments without an available task list are ignored.
                if (departmentVm == null || !departmentVm.IsTaskListAvailable)
                {
                    return;
                }

                // Only task boards support drilling into a department. The board then loads the
                // department's tasks.
                if (CurrentBoard is BaseTaskBoardViewModel board)
                {
                    SetLoadingData();
                    SelectedTaskDepartment = departmentVm;
                    board.SelectDepartment(SelectedTaskDepartment);
                }
            }
            catch (Exception ex)
            {
                ex.TrackError();
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Leaves a department on the main thread: it clears the search, hides the back panel and
        /// clears the department choice on the board.
        /// </summary>
        public void BackPanelTap()
        {
            var board = CurrentBoard as BaseTaskBoardViewModel;
            if(board != null)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    ClearSearch();
                    IsTaskEmptyVisible = false;
                    SelectedTaskDepartment = null;
                    IsBackPanelVisible = false;
                    board.SelectDepartment(null);
                });
            }
        }

        /// <summary>
        /// Waits 2 s, then refreshes the changed task inside the current task board on the main
        /// thread. The returned task finishes once that work is queued, not when it ends.
        /// </summary>
        protected override async Task OnTaskUpdated(string updatedTaskId, TaskViewTaskVm taskState = null)
        {
            await Task.Delay(2000);
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (string.IsNullOrEmpty(updatedTaskId) || CurrentBoard == null)
                {
                    return;
                }

                if(!(CurrentBoard is BaseTaskBoardViewModel taskBoard))
                {
                    return;
                }

                var taskItem = await taskBoard.UpdateTask(updatedTaskId);
                // If the caller's state says the task was read, the refreshed item keeps IsRead
                // even if the reload returned it unread.
                if (taskState != null && taskState.IsRead && taskItem != null)
                {
                    taskItem.IsRead = true;
                }

                await base.OnTaskUpdated(updatedTaskId, taskItem);
            });
        }

        /// <summary>
        /// Raises the computed visibility properties that depend on the current board's type.
        /// </summary>
        private void UpdatePanelVisible()
        {
            OnPropertyChanged(nameof(IsNewTaskAvailible));
            OnPropertyChanged(nameof(IsTaskShow));
            OnPropertyChanged(nameof(IsReportingLocationShow));
            OnPropertyChanged(nameof(IsToolListShow));
            OnPropertyChanged(nameof(IsToolCategoryShow));
            OnPropertyChanged(nameof(IsKbBoardActive));
            OnPropertyChanged(nameof(CurrentBoard));

            if (CurrentBoard is BaseTaskBoardViewModel taskBoard)
            {
                // Department view needs departments available, none selected and no active
                // section. The back panel appears once a department's section is active.
                IsDepartmentView = taskBoard.IsDepartmentViewAvailable && taskBoard.SelectedDepartment == null && taskBoard.ActivatedSection == null;
                IsBackPanelVisible = taskBoard.IsDepartmentViewAvailable && taskBoard.ActivatedSection != null;
            }
            else
            {
                IsDepartmentView = false;
                IsBackPanelVisible = false;
            }
        }

        /// <summary>
        /// After the activity feed closes, the toolbar is updated and the layout is refreshed for
        /// the current orientation.
        /// </summary>
        private async void OpenActivityFeed()
        {
            var itemDetailViewModel = await NavigationService.OpenAsync<ActivityFeedViewModel>(null, null, false);
            if (itemDetailViewModel != null)
            {
                itemDetailViewModel.OnCloseCallback = async (obj) =>
                {
                    UpdateToolbar();
                    OrientationChanged();
                };
                // Clearing the toolbar items makes the count zero, so the next SetupToolBar builds
                // a fresh set.
                Device.BeginInvokeOnMainThread(() => { ToolbarItems.Clear(); });
            }
        }

        private async void OpenLocationSelector()
        {
            if (!(CurrentBoard is BaseTaskBoardViewModel board))
            {
                return;
            }

            // The login location is offered as the default and the board's current location is
            // preselected. Search needs at least 3 characters.
            var loginLocation = new MarkedNameItemVm
            {
                Id = UserProfileService?.Profile?.LoginLocation?.Id,
                Name = UserProfileService?.Profile?.LoginLocation?.Name
            };
            await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(new OrganizationLocationDataProvider
            {
                DefaultLocation = loginLocation,
                PreselectedLocationId = board.Location?.Id,
            }, initVm =>
            {
                initVm.BarTitle = AppStrings.ChooseLocation;
                initVm.OnCloseCallback = OnLocationSelected;
                initVm.EmptyListPlaceholder = AppStrings.NoLocationsFound;
                initVm.SearchTermMinLength = 3;
            });
        }

        private void OnLocationSelected(object param)
        {
            if (!(param is MarkedNameItemVm markedNameItemVm))
            {
                return;
            }

            if (!(CurrentBoard is BaseTaskBoardViewModel board))
            {
                return;
            }

            // board.Location may be null when no location is set yet. Selecting the current location
            // again does nothing.
            if (board.Location?.Id == markedNameItemVm.Id)
            {
                return;
            }

            var location = new LocationVm
            {
                Id = markedNameItemVm.Id,
                Name = markedNameItemVm.Name
            };

            // The new location is applied to every task board, not just the current one, before
            // the current board is reset and reloaded.
            foreach (var item in BoardList)
            {
                if (item is BaseTaskBoardViewModel tasksBoard)
                {
                    tasksBoard.SetLocation(location);
                }
            }

            CurrentBoard.ResetOptions();
            SetLoadingData();
            ReloadData();
        }

        /// <summary>
        /// Sets the search flag before ReloadData; the throttled LoadBoardData passes it to the
        /// board later.
        /// </summary>
        protected override Task Search()
        {
            isOngoingSearch = true;
            ReloadData();
            return base.Search();
        }

        protected override async Task UpdateSplitPage()
        {
            // Acts only on a landscape tablet, when the dashboard is the active menu, the screen
            // is active and nothing is loading or busy.
            if (IsLoading || IsBusy)
            {
                return;
            }

            if (!DeviceService.IsLandscapeTabletMode || NavigationService.ActiveMenuType != GetType() || !IsActive)
            {
                return;
            }

            // A missing or empty section shows the empty detail instead of opening an item.
            if (!(CurrentBoard?.ActivatedSection?.Data is IList items) || items.Count == 0)
            {
                SetEmptyDetail();
                return;
            }

            var itemData = items[0];

            ICommand itemSelectionCommand;
            if (IsTaskBoardActive)
            {
                // The previously opened task or article stays open if it is still in the list;
                // otherwise it is forgotten and the first item opens. Tool boards show the empty
                // detail instead.
                if (OpenedTask != null && items.Contains(OpenedTask))
                {
                    itemData = OpenedTask;
                }
                else
                {
                    OpenedTask = null;
                }

                itemSelectionCommand = OpenTaskCommand;
            }
            else if (IsKbBoardActive)
            {
                if (OpenedArticle != null && items.Contains(OpenedArticle))
                {
                    itemData = OpenedArticle;
                }
                else
                {
                    OpenedArticle = null;
                }

                itemSelectionCommand = OpenArticleCommand;
            }
            else
            {
                itemSelectionCommand = new LockedCommand(SetEmptyDetail);
            }

            if (itemData != null && itemSelectionCommand != null)
            {
                itemSelectionCommand.Execute(itemData);
            }
        }

        /// <summary>
        /// Closes the board view menu. On a landscape tablet the split detail is refreshed;
        /// otherwise the list selections are cleared.
        /// </summary>
        public override async void OrientationChanged()
        {
            IsMenuPopupVisible = false;
            if (DeviceService.IsLandscapeTabletMode)
            {
                await UpdateSplitPage();
            }
            else
            {
                SelectedArticle = null;
                SelectedTaskItem = null;
            }

            OnPropertyChanged(nameof(IsStubBoardVisible));
            OnPropertyChanged(nameof(CurrentBoard));
        }
    }
}
