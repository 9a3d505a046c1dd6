/*
 * Shows the distributed tasks linked to one store visit, optionally narrowed to one section and
 * question. The user can switch into an edit mode, mark tasks and apply bulk assign, due date or
 * delete actions through the quick task module, or open creation of a new quick task prefilled
 * from the visit. Initialize stores the visit and subscribes to the task service. Each pushed list
 * goes through OnTasksChanged, which replaces TaskList with a sorted copy, leaves edit mode and
 * redraws the toolbar. Bulk actions read the IsMarked flags on TaskList, and on a non-null result
 * UpdateData re-synchronizes the visit and rebuilds the toolbar.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using AutoMapper;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Models.StoreVisits;
using ZennoVex.Models.StoreVisits.Tasks;
using ZennoVex.Models.Tasks.DistributedTasks;
using ZennoVex.Modules.QuickTaskModule;
using ZennoVex.Modules.QuickTaskModule.Models;
using ZennoVex.Providers;
using ZennoVex.Resources;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Models.UserProfile;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.StoreVisits;
using ZennoVex.Services.App.Services.Tasks;
using ZennoVex.Services.App.Subscriptions;
using ZennoVex.Services.Navigation;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Popups.DateSelector;
using ZennoVex.ViewModels.Popups.Selectors;
using ZennoVex.ViewModels.Popups.Selectors.DataProvider;
using ZennoVex.ViewModels.Tasks.CreateEdit;
using ZennoVex.ViewModels.Tasks.DistributedTasks.DistributedTaskDetail;
using ZennoVex.ViewModels.Tasks.TaskCreationList;
using Splat;
using Xamarin.Essentials;
using Xamarin.Forms;
using ToastNotifier = ZennoVex.Providers.ToastNotifier;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace ZennoVex.ViewModels.StoreVisits.Tasks
{
    public class StoreVisitTasksViewModel : CachingBaseViewModel, IChainablePage<CreateTaskViewModel>
    {
        /// <summary>
        /// TaskList is replaced as a whole on each data push rather than edited in place, so views
        /// rebind through the TaskList property change.
        /// </summary>
        private ObservableCollection<FollowUpTaskVm> _taskList = new ObservableCollection<FollowUpTaskVm>();
        private FollowUpTaskVm _selectedTask;
        private bool _isEditMode;
        private bool _isEmptyData;
        /// <summary>
        /// Starts true so the bulk action buttons stay disabled until at least one task is marked
        /// in edit mode.
        /// </summary>
        private bool _isEditButtonsDisabled = true;

        /// <summary>
        /// Sent as TaskType in every bulk action model built here.
        /// </summary>
        private const string QuickTask = "QuickTask";

        /// <summary>
        /// These properties resolve the service from the Splat locator on every access; nothing is
        /// cached in the view model.
        /// </summary>
        private IQuickTaskModule _quickTaskModule => Locator.Current.GetService<IQuickTaskModule>();
        private IDistributedTaskService DistributedTaskService => Locator.Current.GetService<IDistributedTaskService>();
        private IStoreVisitService StoreVisitService => Locator.Current.GetService<IStoreVisitService>();
        private IUserService UserService => Locator.Current.GetService<IUserService>();

        public StoreVisitVm StoreVisit { set; get; }

        public ObservableCollection<FollowUpTaskVm> TaskList
        {
            get => _taskList;
            set
            {
                _taskList = value;
                OnPropertyChanged();
            }
        }

        public FollowUpTaskVm SelectedTask
        {
            get => _selectedTask;
            set
            {
                _selectedTask = value;
                OnPropertyChanged();
            }
        }

        public bool IsEditMode
        {
            get => _isEditMode;
            set
            {
                _isEditMode = value;
                OnPropertyChanged();
                // IsAddTaskButtonVisible depends on IsEditMode, so its change is raised here as
                // well.
                OnPropertyChanged(nameof(IsAddTaskButtonVisible));
            }
        }

        public bool IsAddTaskButtonVisible => !IsEditMode && IsCreatingTaskForUserOrRoleAvailable();

        public bool IsEmptyData
        {
            get => _isEmptyData;
            set
            {
                _isEmptyData = value;
                OnPropertyChanged();
            }
        }

        public bool IsEditButtonsDisabled
        {
            get => _isEditButtonsDisabled;
            set
            {
                _isEditButtonsDisabled = value;
                OnPropertyChanged();
                // IsDeleteButtonEnabled is computed from this flag, so bindings must be told to
                // re-read it.
                OnPropertyChanged(nameof(IsDeleteButtonEnabled));
            }
        }

        /// <summary>
        /// Checks only marked tasks, each against the permission for its kind, and stops at the
        /// first marked task that lacks permission. A role-assigned task uses the distributed-task
        /// delete permission and a user-assigned one the quick-task delete permission. With no
        /// marked tasks the result is false. A marked task with neither a role nor a user keeps the
        /// previous value, so if it comes first the loop breaks with false.
        /// </summary>
        public bool IsDeleteButtonEnabled
        {
            get
            {
                var hasDeletePersmissions = false;

                foreach (var task in TaskList)
                {
                    if (!task.IsMarked)
                    {
                        continue;
                    }

                    if (task.AssignedRole?.Id > 0)
                    {
                        hasDeletePersmissions = PermissionService.HasDistributedTaskDeletePermissions();
                    }
                    else if (task.AssignedUser?.Id > 0)
                    {
                        hasDeletePersmissions = PermissionService.HasPermissionsForDeleteQuickTask();
                    }

                    if (!hasDeletePersmissions)
                    {
                        break;
                    }
                }

                return !IsEditButtonsDisabled && hasDeletePersmissions;
            }
        }

        /// <summary>
        /// If either id is null or empty, Initialize subscribes by store visit only. Both must be
        /// set before Initialize runs to narrow the list.
        /// </summary>
        public string QuestionId { get; set; }
        public string SectionId { get; set; }

        #region Commands

        /// <summary>
        /// Each getter call builds a new LockedCommand around the method.
        /// </summary>
        public ICommand CreateNewTaskCommand => new LockedCommand(CreateChainedVm);
        public ICommand SelectTaskCommand => new LockedCommand(SelectTask);
        public ICommand EditAssignCommand => new LockedCommand(EditAssign);
        public ICommand EditDueDateCommand => new LockedCommand(EditDueDate);
        public ICommand EditDeleteCommand => new LockedCommand(EditDelete);

        #endregion

        /// <summary>
        /// Copied into the title of the task opened by CreateChainedVm.
        /// </summary>
        public string TaskTitle { set; get; }

        public StoreVisitTasksViewModel()
        {
            BackPageTitle = AppStrings.Summary;
        }

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);

            AddApiStateListenerToService(DistributedTaskService);
            AddApiStateListenerToService(StoreVisitService);

            // If navigationData is not a StoreVisitVm, StoreVisit keeps its earlier value. The
            // subscription below reads StoreVisit.Id, so it must be set by then.
            if (navigationData is StoreVisitVm value)
            {
                StoreVisit = value;
            }

            // Calls the base implementation directly, so the store visit synchronization in the
            // override below does not run here.
            base.LoadData();

            if (string.IsNullOrEmpty(QuestionId) || string.IsNullOrEmpty(SectionId))
            {
                SubscribeOnList<DistributedTask, FollowUpTaskVm>(DistributedTaskService, OnTasksChanged,
                    StoreVisit.Id, DistributedTaskService.DistributedTasksByStoreVisitId, onlyChangedData: false);
            }
            else
            {
                SubscribeOnList<DistributedTask, FollowUpTaskVm>(DistributedTaskService, OnTasksChanged,
                    DistributedTaskService.DistributedTasksByStoreVisitIdAndSectionIdAndQuestionId, onlyChangedData: false,
                    StoreVisit.Id, SectionId, QuestionId);
            }
        }

        /// <summary>
        /// Leaves edit mode on the calling thread, then rebuilds the list on the main thread, where
        /// the UI-bound collection may be replaced.
        /// </summary>
        private void OnTasksChanged(System.Collections.Generic.IList<FollowUpTaskVm> newdata)
        {
            IsEditMode = false;

            Device.BeginInvokeOnMainThread(() =>
            {
                // Sorted by due date, then by Id for tasks sharing a due date. For two tasks with
                // the same due date and ids 7 and 3, task 3 comes first.
                TaskList = new ObservableCollection<FollowUpTaskVm>(newdata.OrderBy(x => x.DueDate).ThenBy(x => x.Id));
                IsCachedDataAvailable = TaskList.Count > 0;

                // Runs after the new list is set, so the new items get IsEditMode false, lose any
                // marks, and the toolbar reflects the new count.
                SetEditMode();
            });
        }

        public override async Task LoadData()
        {
            await base.LoadData();
            
            // A null result makes the app return to the root of the master navigation stack.
            // OnUpdateCallback below still runs in that case.
            var result = await StoreVisitService.SynchronizeAsync(StoreVisit.Id);
            if (result == null)
            {
                Console.WriteLine("=====We got store visit null in sv tasks view.======== ---- Go to root master ----");
                
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavigationService.GoToRoot(NavigationStack.Master);
                });
            }
            
            OnUpdateCallback?.Invoke(null);
        }

        /// <summary>
        /// Callers do not wait for this method. The toolbar is rebuilt only after the reload
        /// completes.
        /// </summary>
        private async void UpdateData()
        {
            await LoadData();
            SetToolBar();
        }

        private async Task SelectTask(object param)
        {
            // Taps are ignored while loading or while a previous tap is still being handled.
            if (IsLoading || IsBusy)
            {
                return;
            }

            SelectedTask = null;

            FollowUpTaskVm selectedItem = null;

            // The tap can arrive as Xamarin.Forms event args, Syncfusion list view event args, or
            // the task itself.
            if (param is Xamarin.Forms.ItemTappedEventArgs arg)
            {
                selectedItem = (FollowUpTaskVm)arg.Item;
            }
            else if (param is ItemTappedEventArgs eventArgs)
            {
                selectedItem = (FollowUpTaskVm)eventArgs.ItemData;
            }
            else
            {
                selectedItem = param as FollowUpTaskVm;
            }

            if (!(selectedItem is FollowUpTaskVm distributedTask))
            {
                return;
            }

            try
            {
                IsBusy = true;

                if (IsEditMode)
                {
                    // In edit mode a tap toggles the mark. Recomputing IsEditButtonsDisabled also
                    // raises the change of IsDeleteButtonEnabled.
                    distributedTask.IsMarked = !distributedTask.IsMarked;
                    IsEditButtonsDisabled = !TaskList.Any(x => x.IsMarked);
                }
                else
                {
                    // Outside edit mode the tap opens the task detail page by task id.
                    var vm = await NavigationService.OpenAsync<DistributedTaskDetailViewModel>(distributedTask.Id);
                    
                    if (vm != null)
                    {
                        // On close of the detail page the selection is cleared, then the callback
                        // waits two seconds before completing.
                        vm.OnCloseCallback = async o =>
                        {
                            SelectedTask = null;

                            await Task.Delay(2000);
                        };
                    }
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void ToggleEditMode()
        {
            IsEditMode = !IsEditMode;
            SetEditMode();
        }

        /// <summary>
        /// Pushes the page's edit flag to every task. Leaving edit mode unmarks all tasks and
        /// disables the bulk buttons.
        /// </summary>
        private void SetEditMode()
        {
            SetToolBar();

            foreach (var distributedTask in TaskList)
            {
                distributedTask.IsEditMode = IsEditMode;

                if (!distributedTask.IsEditMode)
                {
                    distributedTask.IsMarked = false;
                }
            }

            if (!IsEditMode)
            {
                IsEditButtonsDisabled = true;
            }
        }

        /// <summary>
        /// The toolbar is rebuilt on the main thread. When the list is empty no edit button is
        /// shown. A null TaskList makes the lifted comparison false, so the button is still added.
        /// </summary>
        private void SetToolBar()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                ToolbarItems.Clear();

                if (TaskList?.Count <= 0)
                {
                    return;
                }

                // The icon shows cancel while editing and a pencil otherwise. Tapping either one
                // toggles edit mode.
                var editButton = new ToolbarButtonItem
                {
                    Source = IsEditMode ? "bar_icon_cancel.png" : "bar_icon_pencil.png",
                    OnTap = ToggleEditMode,
                    ItemAutomationId = "ToolbarButtonItemEdit",
                    ItemAutomationName = AppStrings.Edit
                };

                ToolbarItems.Add(editButton);
            });
        }

        /// <summary>
        /// Opens a modal user selector limited to the assignees of the visit's location. The chosen
        /// user reaches SetAssignUser through the close callback.
        /// </summary>
        private async Task EditAssign()
        {
            if (IsEditButtonsDisabled) return;

            await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(
                new SimpleLocalSearchDataProvider(async _ => await SynchronizeUsers(), null), initVm =>
                {
                    initVm.AllowOfflineExecution = true;
                    initVm.BarTitle = AppStrings.AssignToTitle;
                    initVm.AlwaysNotifyClose = true;
                    initVm.OnCloseCallback = SetAssignUser;
                    initVm.EmptyListPlaceholder = AppStrings.NoUsersFound;
                    initVm.SubscribeSelector<User, UserVm>(UserService,
                        UserService.AssigneesByLocationId, StoreVisit.LocationId.ToString());
                });
        }

        /// <summary>
        /// Starts a full user synchronization, then fetches the managed assignees for the visit's
        /// location and maps them to UserVm.
        /// </summary>
        private async Task<System.Collections.Generic.IList<UserVm>> SynchronizeUsers()
        {
            UserService.SynchronizeAll();
            return Mapper.Map<System.Collections.Generic.IList<User>, System.Collections.Generic.IList<UserVm>>(
                (await UserService.GetAllManagedAssignees(StoreVisit.LocationId.ToString(), null, -1)));
        }

        /// <summary>
        /// Acts only when the selector closes with a UserVm. Any other close value does nothing.
        /// </summary>
        private async void SetAssignUser(object param)
        {
            if (param is UserVm userVm)
            {
                // The query is deferred and is enumerated separately for TaskIds and
                // PredistrTaskIds. Both lists follow TaskList order, so their entries pair up by
                // index. Every marked task must have a non-null Parent.
                var selectedTasks = TaskList.Where(x => x.IsMarked);

                var bulkActionModel = new TasksBulkActionModel
                {           
                    TaskIds = selectedTasks.Select(x => x.Id.ToLong()).ToList(),
                    PredistrTaskIds = selectedTasks.Select(x => x.Parent.Id.ToLong()).ToList(),
                    TaskType = QuickTask,
                    ReceiverId = StoreVisit.ReceiverId,
                    LocationId = userVm.PrimaryLocationId,
                    UserId = userVm.Id,
                    UserName = userVm.Name
                };

                try
                {
                    IsLoading = true;

                    // A null result is taken as failure: no toast is shown and the data is not
                    // reloaded.
                    if (await _quickTaskModule.ExecuteBulkActionAsync(BulkActions.Assign, bulkActionModel) != null)
                    {
                        StringHelper.ToToast(AppStrings.Successful, ToastNotifier.ToastType.Success);
                        UpdateData();
                    }
                }
                finally
                {
                    IsLoading = false;
                }
            }
        }

        private async Task EditDueDate()
        {
            if (IsEditButtonsDisabled)
            {
                return;
            }

            // The date can be changed only when every marked task has status NotComplete. The
            // first marked task with another status shows an info toast and aborts.
            foreach (var distributedTask in TaskList)
            {
                if (distributedTask.IsMarked && distributedTask.Status != DistributedTaskStatusVm.NotComplete)
                {
                    StringHelper.ToToast(AppStrings.TaskStatusMustBeOpen, ToastNotifier.ToastType.Info);
                    return;
                }
            }

            // The date selector opens preset to the current date and time.
            var vm = await NavigationService.OpenModalAsync<DateSelectorViewModel>(null, initVm =>
            {
                initVm.InitSelectedDate(DateTime.Now);
            });

            // The callback is attached after the modal opens. Only a DateTime close value applies
            // the change.
            vm.OnCloseCallback = async o =>
            {
                if (o is DateTime date)
                {
                    await SetDueDate(date);
                }
            };
        }

        private async Task SetDueDate(DateTime date)
        {
            var selectedTasks = TaskList.Where(x => x.IsMarked);

            // The date is sent both in the API format and split into parts. Day and Month use
            // plain int ToString, so day 5 of month 3 gives Day "5" and Month "3" with no zero
            // padding.
            var bulkActionModel = new TasksBulkActionModel
            {
                TaskIds = selectedTasks.Select(x => x.Id.ToLong()).ToList(),
                PredistrTaskIds = selectedTasks.Select(x => x.Parent.Id.ToLong()).ToList(),
                TaskType = QuickTask,
                DueDate = new SharedDateDto
                {
                    Value = date.ToServerApiFormat(),
                    RawValue = date,
                    HasValue = true,
                    Day = date.Day.ToString(),
                    Month = date.Month.ToString(),
                    Year = date.Year.ToString()
                }
            };

            try
            {
                IsLoading = true;

                if (await _quickTaskModule.ExecuteBulkActionAsync(BulkActions.SetDueDate, bulkActionModel) != null)
                {
                    StringHelper.ToToast(AppStrings.Successful, ToastNotifier.ToastType.Success);
                    UpdateData();
                }
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Delete requires IsDeleteButtonEnabled, a confirmation dialog and an internet connection,
        /// checked in that order.
        /// </summary>
        private async Task EditDelete()
        {
            if (!IsDeleteButtonEnabled)
            {
                return;
            }

            var isYes =
                await UserDialogs.Instance.ConfirmAsync(AppStrings.DeleteTasksAlert, AppStrings.DeleteTasks,
                    AppStrings.Ok, AppStrings.Cancel);

            if (!isYes)
            {
                return;
            }

            // Unlike assign and due date, the delete model carries only the task ids, with no
            // parent ids.
            var bulkActionModel = new TasksBulkActionModel
            {
                TaskIds = new System.Collections.Generic.List<long>(TaskList.Where(x => x.IsMarked).Select(x => x.Id.ToLong()).ToList()),
                TaskType = QuickTask
            };

            try
            {
                // The connectivity check comes before IsLoading is set. The early return still
                // passes through finally, which sets IsLoading to false.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    ErrorService.BadConnectionErrorAlert();
                    return;
                }

                IsLoading = true;

                if (await _quickTaskModule.ExecuteBulkActionAsync(BulkActions.Delete, bulkActionModel) != null)
                {
                    StringHelper.ToToast(AppStrings.Successful, ToastNotifier.ToastType.Success);
                    UpdateData();
                }
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Opens the create-task modal prefilled for a quick task on this visit and returns its
        /// view model. Returns null without navigating when the add button is hidden, which covers
        /// edit mode and missing permissions.
        /// </summary>
        public async Task<CreateTaskViewModel> CreateChainedVm()
        {
            if (!IsAddTaskButtonVisible)
            {
                return null;
            }

            var createTaskVm = await NavigationService.OpenModalAsync<CreateTaskViewModel>(null,
                initVm =>
                {
                    initVm.ActiveTaskType = CreationTaskTypes.QuickTask;
                    initVm.CorporateTask.Title = TaskTitle;
                    initVm.IsSingleUserTask = true;
                    initVm.IsNotificationsEnabled = false;
                    initVm.StoreVisitName = StoreVisit.CustomFormName;
                    initVm.StoreVisitId = StoreVisit.Id;
                    initVm.PredefinedLocationId = StoreVisit.LocationId;
                    // A null QuestionId is sent as "0", while SectionId is passed as is, including
                    // null.
                    initVm.StoreVisitQuestionId = QuestionId ?? "0";
                    initVm.StoreVisitSectionId = SectionId;
                    initVm.IsNoDueDateAvailable = false;
                    initVm.IsLevelAvailable = false;

                    // A positive ReceiverId preassigns that user. Otherwise the first receiver
                    // role is preset, or null when the visit has no receiver roles.
                    if (StoreVisit.ReceiverId.GetValueOrDefault() > 0)
                    {
                        initVm.CorporateTask.AssignedUser = new UserVm
                        {
                            Id = StoreVisit.ReceiverId.GetValueOrDefault(),
                            Name = StoreVisit.ReceiverName,
                            FullName = StoreVisit.ReceiverName
                        };
                    }
                    else
                    {
                        initVm.PredefinedRole = StoreVisit.ReceiverRoles.FirstOrDefault();
                    }

                    // Closing the create page triggers the same update callback that LoadData
                    // invokes.
                    initVm.OnCloseCallback = o =>
                    {
                        OnUpdateCallback?.Invoke(null);
                    };
                });

            // Set after the modal is open. True only when no role is assigned, the organization
            // setting is not RoleLocation, the task is a quick task and the assign toggle row is
            // visible. A missing profile makes the setting comparison null, which counts as not
            // RoleLocation.
            createTaskVm.IsTaskToUser = !(createTaskVm.CorporateTask?.AssignedRole?.Id > 0) &&
                                        UserProfileService.Profile?.Organization?.GlobalSettings
                                            ?.QuickTaskAssignedTo != QuickTaskAsignedToOptions.RoleLocation && createTaskVm.IsQuickTask && createTaskVm.CanSeeAssignToToggleRow;

            return createTaskVm;
        }

        /// <summary>
        /// Either of the two permissions is enough to allow creating a task.
        /// </summary>
        bool IsCreatingTaskForUserOrRoleAvailable()
        {
            return PermissionService.HasUT810Permission() || PermissionService.HasUT800Permission();
        }

    }
}
