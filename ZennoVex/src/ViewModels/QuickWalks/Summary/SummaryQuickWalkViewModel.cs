/*
 * Drives the summary screen of one quick walk: it shows the walk and its tasks and lets a
 * permitted user add, edit, remove, bulk-assign and bulk-date tasks, submit the walk, force-close
 * it or delete it. Initialize takes the walk from navigation data and subscribes to changes of
 * that walk by id. Each walk update reaches OnQuickWalkChanged, which keeps the current task list
 * and subscribes to the walk's task list, whose updates OnTasksChanged sorts and applies on the
 * main thread. Task edits change the in-memory QuickWalk and are saved by mapping the whole walk
 * back in UpdateQuickWalk, while submit and force close go through ChangeStatus. Toolbar and menu
 * entries depend on IsEditable, submission state and permissions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using AutoMapper;
using Splat;
using Syncfusion.ListView.XForms;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Models.QuickWalks;
using ZennoVex.Models.Tasks.CorporateTasks;
using ZennoVex.Models.Tasks.QuickWalkTasks;
using ZennoVex.Providers.DeviceInfo;
using ZennoVex.Providers.ToastNotifier;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.QuickWalks;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Models.UserProfile;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.DeferredActions;
using ZennoVex.Services.App.Services.QuickWalks;
using ZennoVex.Services.App.Services.Tasks;
using ZennoVex.Services.App.Subscriptions;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Popups.DateSelector;
using ZennoVex.ViewModels.Popups.Selectors;
using ZennoVex.ViewModels.Popups.Selectors.DataProvider;
using ZennoVex.ViewModels.Popups.Selectors.Models;
using ZennoVex.ViewModels.QuickWalks.Create;
using ZennoVex.ViewModels.QuickWalks.Edit;
using ZennoVex.ViewModels.QuickWalks.QuickWalkList;
using ZennoVex.ViewModels.Tasks.CorporateTasks.CorporateTaskDetail;
using ZennoVex.ViewModels.Tasks.CreateEdit;
using ZennoVex.ViewModels.Tasks.TaskCreationList;
using Xamarin.CommunityToolkit.Helpers;

namespace ZennoVex.ViewModels.QuickWalks.Summary
{
    public class SummaryQuickWalkViewModel : CachingBaseViewModel
    {
        /// <summary>
        /// Set by CreateQuickWalkTask before the state manager is called and read later in
        /// OpenCreateQWViewModel, so a newer creation request overwrites the pending type and mode.
        /// </summary>
        QuickWalkTaskType _chosenCreateTaskType;
        CreatingMode _chosenMode;
        string _oldQuickWalkId;
        /// <summary>
        /// Starts as an empty view model, so Initialize can still assign a task list and subscribe
        /// when the navigation data is neither supported walk type.
        /// </summary>
        QuickWalkVm _quickWalk = new QuickWalkVm();
        /// <summary>
        /// Handle of the current task-list subscription; null means none is active yet, which
        /// forces OnQuickWalkChanged to subscribe.
        /// </summary>
        IDataChangeListener _tasksSubscriber;

        /// <summary>
        /// Services are fetched from the Splat locator on every access rather than held in fields.
        /// </summary>
        IRoleService RoleService => Locator.Current.GetService<IRoleService>();
        IQuickTaskService QuickTaskService => Locator.Current.GetService<IQuickTaskService>();
        IUserService UserService => Locator.Current.GetService<IUserService>();
        IQuickWalkService QuickWalkService => Locator.Current.GetService<IQuickWalkService>();
        IDeferredActionService DeferredActionService => Locator.Current.GetService<IDeferredActionService>();

        /// <summary>
        /// Only draft walks are editable, and only for users with P813 permission; a null walk
        /// gives false.
        /// </summary>
        public bool IsEditable =>
            (QuickWalk?.IsDraft ?? false)
            && PermissionService.HasP813Permission();

        /// <summary>
        /// Also needs the walk to be on the server and task data to have arrived; IsNotSentToServer
        /// == false is false for a null walk, so that case gives false.
        /// </summary>
        public bool IsActionsAvailable => IsEditable && QuickWalk?.IsNotSentToServer == false && IsDataAvailable;

        /// <summary>
        /// True only for an existing list with zero items; a null walk or list gives false, because
        /// null == 0 is false.
        /// </summary>
        public bool IsEmptyList => QuickWalk?.QuickTasks?.Count == 0;

        /// <summary>
        /// The setter raises a change only for QuickWalk itself; callers raise the derived
        /// properties such as IsEditable and IsActionsAvailable.
        /// </summary>
        public QuickWalkVm QuickWalk
        {
            get => _quickWalk;
            set
            {
                _quickWalk = value;
                OnPropertyChanged(nameof(QuickWalk));
            }
        }

        /// <summary>
        /// Checked in OnStarted to open the walk editor right after this screen starts.
        /// </summary>
        public bool ShouldOpenEdit { get; set; }

        public SummaryQuickWalkViewModel()
        {
            BackPageTitle = AppStrings.QuickWalks;
            IsCachedDataAvailable = true;
        }

        /// <summary>
        /// Accepts either a ready QuickWalkVm or a service model that AutoMapper converts; the
        /// field is set directly, so no change notification is raised here.
        /// </summary>
        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);

            if (navigationData is QuickWalkVm quickWalkVm)
            {
                _quickWalk = quickWalkVm;
            }
            else if (navigationData is Services.App.Models.QuickWalks.QuickWalk quickWalk)
            {
                _quickWalk = Mapper.Map<Services.App.Models.QuickWalks.QuickWalk, QuickWalkVm>(quickWalk);
            }

            // Any tasks carried in navigation data are dropped; the list is filled only by the
            // task subscription through OnTasksChanged.
            _quickWalk.QuickTasks = new ObservableCollection<QuickWalkTaskVm>();
            AddApiStateListenerToService(QuickWalkService);

            // Walk updates for this id go to OnQuickWalkChanged, which also sets up the task
            // subscription on its first call.
            Subscribe<Services.App.Models.QuickWalks.QuickWalk, QuickWalkVm>(
                QuickWalkService,
                OnQuickWalkChanged,
                QuickWalk.Id);
        }

        /// <summary>
        /// Returns JustCreated: true only when this method itself closed back to the quick walk
        /// list, skipping any pages between.
        /// </summary>
        public override async Task<bool> HandleClose()
        {
            if (JustCreated)
            {
                await NavigationService.CloseAsync(this, false, null, typeof(QuickWalkListViewModel), false);
            }

            return JustCreated;
        }

        public override async Task OnStarted()
        {
            await base.OnStarted();
            if (ShouldOpenEdit)
            {
                // Navigation is queued on the main thread and not awaited, so OnStarted finishes
                // before the editor opens.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() => {
                    NavigationService.OpenAsync<CreateQuickWalkViewModel>(
                        QuickWalk.Id,
                        initVm =>
                        {
                            initVm.IsEditMode = true;
                        },
                        false,
                        false);
                });
            }
        }

        /// <summary>
        /// Local walks are not synchronized with the server; all others are, after the base
        /// loading.
        /// </summary>
        public override async Task LoadData()
        {
            await base.LoadData();
            if (!QuickWalk.IsLocal)
            {
                await QuickWalkService.Synchronize(QuickWalk?.Id, false);
            }
        }

        /// <summary>
        /// Ignores null updates. The incoming walk takes over the current task collection and
        /// count, so the shown tasks stay put until the task subscription delivers a fresh list.
        /// </summary>
        void OnQuickWalkChanged(QuickWalkVm newQuickWalk)
        {
            if (newQuickWalk == null)
            {
                return;
            }

            var oldTasks = QuickWalk?.QuickTasks ?? new ObservableCollection<QuickWalkTaskVm>();
            // The previous id is captured before QuickWalk is replaced so an id change can be
            // detected below.
            var oldId = QuickWalk?.Id;
            newQuickWalk.QuickTasks = oldTasks;
            newQuickWalk.QuickTasksCount = oldTasks.Count;

            QuickWalk = newQuickWalk;
            OnPropertyChanged(nameof(IsEditable));

            if (!Equals(newQuickWalk.Id, _oldQuickWalkId))
            {
                _oldQuickWalkId = newQuickWalk.Id;
            }

            // Subscribes on the first update (no handle yet) or when the id changed, first
            // removing the old subscription so only one task list feeds this screen.
            if (!Equals(oldId, QuickWalk?.Id) || _tasksSubscriber == null)
            {
                if (_tasksSubscriber != null)
                {
                    Unsubscribe(QuickTaskService, _tasksSubscriber);
                    _tasksSubscriber = null;
                }

                _tasksSubscriber = SubscribeOnList<QuickTask, QuickWalkTaskVm>(
                    QuickTaskService,
                    OnTasksChanged,
                    QuickTaskService.QuickTasksByQuickWalkId,
                    ids: QuickWalk.Id);
            }
            else
            {
                // Same id and same subscription: the tasks stay, but status or permissions may
                // have changed, so per-task flags are recomputed.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() => {
                    InvalidateTasksState(QuickWalk);
                });
            }

            OnPropertyChanged(nameof(IsActionsAvailable));
            // The toolbar depends on IsEditable and walk status, so it is rebuilt after every walk
            // update.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () => { await SetupToolBar(); });
        }

        /// <summary>
        /// Marks data as available, which can enable IsActionsAvailable, then swaps in the new list
        /// on the main thread.
        /// </summary>
        void OnTasksChanged(IList<QuickWalkTaskVm> newItems)
        {
            IsDataAvailable = true;
            OnPropertyChanged(nameof(IsActionsAvailable));

            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                // Sorted by CreatedAt, then Id to keep a fixed order when two tasks share a
                // creation time; a new collection replaces the old one rather than changing it.
                QuickWalk.QuickTasks = new ObservableCollection<QuickWalkTaskVm>(newItems
                    .OrderBy(x => x.CreatedAt)
                    .ThenBy(x => x.Id).ToList());
                QuickWalk.QuickTasksCount = QuickWalk.QuickTasks.Count;
                InvalidateTasksState(QuickWalk);
                OnPropertyChanged(nameof(IsEmptyList));
            });
        }

        /// <summary>
        /// Every task counts as submitted for any walk status other than Draft and copies the
        /// screen's IsEditable; status is read from QuickWalk, which all callers pass in.
        /// </summary>
        void InvalidateTasksState(QuickWalkVm quickWalk)
        {
            foreach (var task in quickWalk.QuickTasks)
            {
                task.IsSubmitted = QuickWalk.Status != QuickWalkStatusVm.Draft;
                task.IsEditable = IsEditable;
            }
        }

        /// <summary>
        /// Each read of this property builds a new command instance.
        /// </summary>
        public ICommand OpenPhotoTaskCreatorCommand => new LockedCommand(OpenPhotoTaskCreator);

        /// <summary>
        /// Ignores parameters that are not a CreatingMode. Offline mode asks camera or gallery:
        /// None cancels, Gallery switches the type, and any other answer keeps Photo.
        /// </summary>
        async Task OpenPhotoTaskCreator(object param)
        {
            if (param is CreatingMode mode)
            {
                var type = QuickWalkTaskType.Photo;
                if (mode == CreatingMode.OfflineMode)
                {
                    var result = await MediaHelper.AskMediaMode();
                    if (result == MediaHelper.MediaMode.None)
                    {
                        return;
                    }

                    if (result == MediaHelper.MediaMode.Gallery)
                    {
                        type = QuickWalkTaskType.Gallery;
                    }
                }

                await CreateQuickWalkTask(type, mode);
            }
        }

        public ICommand OpenTextTaskCreatorCommand => new LockedCommand(OpenTextTaskCreator);

        async Task OpenTextTaskCreator(object param)
        {
            if (param is CreatingMode mode)
            {
                await CreateQuickWalkTask(QuickWalkTaskType.Text, mode);
            }
        }

        /// <summary>
        /// Evaluated once when the view model is built, from the device's speech-to-text support.
        /// </summary>
        public bool VoiceBtnEnabled { get; set; } = Locator.Current
            .GetService<IDeviceInfoProvider>()
            .FeatureAvailable(Feature.SpeachToText);

        /// <summary>
        /// Makes HandleClose and DeleteQuickWalk close back to the quick walk list.
        /// </summary>
        public bool JustCreated { get; set; }

        public ICommand OpenVoiceTaskCreatorCommand => new LockedCommand(OpenVoiceTaskCreator);

        async Task OpenVoiceTaskCreator(object param)
        {
            if (param is CreatingMode mode)
            {
                await CreateQuickWalkTask(QuickWalkTaskType.Voice, mode);
            }
        }

        /// <summary>
        /// The first task's assignee, if any, is offered as the default user. OpenCreateQWViewModel
        /// is handed over as the delegate taking a role and user, and it reads the two fields set
        /// here.
        /// </summary>
        async Task CreateQuickWalkTask(QuickWalkTaskType createdTaskType, CreatingMode mode)
        {
            _chosenCreateTaskType = createdTaskType;
            _chosenMode = mode;
            var existingUser = QuickWalk?.QuickTasks?.FirstOrDefault()?.AssignedUser;
            await CreateEditQuickWalkTaskStateManager.Instance.CreateQuickWalkTask(
                OpenCreateQWViewModel,
                QuickWalk?.Location?.LevelId?.ToNullableString(),
                user: existingUser);
        }

        public ICommand SelectTaskCommand => new LockedCommand(SelectTask);

        /// <summary>
        /// Taps are ignored while the walk is not yet on the server, and only Syncfusion item taps
        /// carrying a QuickWalkTaskVm are handled.
        /// </summary>
        async Task SelectTask(object param)
        {
            if (QuickWalk.IsNotSentToServer)
            {
                return;
            }

            if(param is ItemTappedEventArgs obj)
            {
                var model = obj.ItemData;

                if (model is QuickWalkTaskVm task)
                {
                    // If quickwalk has been already submitted, navigate to CorporateTaskDetail
                    if (QuickWalk?.IsDraft == false)
                    {
                        // A non-draft walk opens the parent corporate task's detail, and any
                        // update there resynchronizes the whole walk.
                        var detailViewModel = await NavigationService.OpenAsync<CorporateTaskDetailViewModel>(
                            task.ParentTaskId);
                        detailViewModel.OnTaskUpdated = async () =>
                        {
                            await QuickWalkService.Synchronize(QuickWalk.Id, true);
                        };
                    }
                    else
                    {
                        if(IsEditable)
                        {
                            // The location is set on the listed task, but the editor gets a copy,
                            // so cancelling leaves the list unchanged.
                            task.Location = QuickWalk.Location;
                            await NavigationService.OpenModalAsync<CreateTaskViewModel>(task.Copy(), initVm =>
                            {
                                initVm.ActiveTaskType = CreationTaskTypes.QuickTask;
                                initVm.PredefinedLocationId = QuickWalk.Location.Id.ToNullableLong();
                                initVm.IsSingleUserTask = true;
                                initVm.IsNotificationsEnabled = false;
                                initVm.IsNoDueDateAvailable = false;
                                initVm.CreateTaskAutomatically = false;
                                initVm.OnCloseCallback = async newTask =>
                                {
                                    if (newTask is CorporateTaskVm editedTask)
                                    {
                                        // The task is looked up again by UniqueGuid because
                                        // OnTasksChanged may have replaced the collection while
                                        // the editor was open.
                                        task = QuickWalk.QuickTasks?
                                          .FirstOrDefault(x => Equals(x.UniqueGuid, editedTask.UniqueGuid));
                                        task.CopyPropertiesFrom(Mapper.Map<CorporateTaskVm, QuickWalkTaskVm>(editedTask));
                                        await UpdateQuickWalk();
                                    }
                                };
                                initVm.AlwaysNotifyClose = true;
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps the whole walk, tasks included, back to the service model and saves it; single-task
        /// edits, removals and bulk assign or date changes are all saved this way.
        /// </summary>
        async Task UpdateQuickWalk()
        {
            await QuickWalkService.CreateOrUpdate(Mapper.Map<QuickWalkVm, QuickWalk>(QuickWalk), true);
        }

        /// <summary>
        /// After confirmation the task is removed from the local collection, and the removal
        /// reaches the service only through saving the whole walk.
        /// </summary>
        public ICommand RemoveTaskCommand => new LockedCommand(async param =>
        {
            if (!(param is QuickWalkTaskVm task))
            {
                return;
            }

            var deleteTask = await UserDialogs.Instance.ConfirmAsync(
                AppStrings.DeleteTaskWarning,
                AppStrings.DeleteTask,
                AppStrings.OK,
                AppStrings.Cancel);
            
            if (!deleteTask)
            {
                return;
            }

            QuickWalk.QuickTasks.Remove(task);
            await UpdateQuickWalk();
        });

        public ICommand SubmitTasksCommand => new LockedCommand(SubmitTasks);

        /// <summary>
        /// Submission is refused with an alert if any task is overdue; otherwise, after
        /// confirmation, only the walk status is changed.
        /// </summary>
        async Task SubmitTasks()
        {
            if (QuickWalkContainsOverdueTasks())
            {
                await UserDialogs.Instance.AlertAsync(
                    AppStrings.QuickWalkCannotBeSubmitted,
                    AppStrings.Error,
                    AppStrings.OK);
                return;
            }
            
            var submit = await UserDialogs.Instance.ConfirmAsync(
                AppStrings.SubmitTasksWarning,
                AppStrings.SubmitTasks,
                AppStrings.OK,
                AppStrings.Cancel);

            if (!submit)
            {
                return;
            }

            await QuickWalkService.ChangeStatus(QuickWalk.Id, QuickWalkStatus.Submitted);
        }

        /// <summary>
        /// An empty list means nothing is overdue; otherwise true when any task's due date has
        /// passed.
        /// </summary>
        bool QuickWalkContainsOverdueTasks()
        {
            if (QuickWalk?.QuickTasks?.Count <= 0)
            {
                return false;
            }
            
            return QuickWalk.QuickTasks.Any(x => x.IsDueDatePassed);
        }

        /// <summary>
        /// The list is cleared first because this runs after every walk update and must not add
        /// duplicate buttons. A null walk gets no buttons.
        /// </summary>
        public override Task SetupToolBar()
        {
            ToolbarItems.Clear();

            if(QuickWalk == null)
            {
                return Task.CompletedTask;
            }

            if (IsEditable)
            {
                ToolbarItems.Add(new ToolbarButtonItem
                {
                    Source = "bar_icon_pencil.png",
                    OnTap = OpenQuickWalkEdit,
                    ItemAutomationId = "ToolbarButtonItemEdit",
                    ItemAutomationName = AppStrings.Edit
                });
            }

            // The More button is shown under the same conditions that OpenMoreDialog uses to offer
            // force close, delete or the bulk task actions.
            var isForceCloseAvailable = QuickWalk.IsSubmitted && CanForceClose();
            if (IsEditable || isForceCloseAvailable || PermissionService.HasPermissionForDeleteQuickWalk())
            {
                ToolbarItems.Add(new ToolbarButtonItem
                {
                    Source = "bar_icon_menu.png",
                    OnTap = OpenMoreDialog,
                    ItemAutomationId = "ToolbarButtonItemMore",
                    ItemAutomationName = AppStrings.More
                });
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// async void so it fits the parameterless OnTap handler.
        /// </summary>
        async void OpenQuickWalkEdit()
        {
            await NavigationService.OpenModalAsync<EditQuickWalkViewModel>(QuickWalk);
        }

        /// <summary>
        /// Editable drafts with at least one task get the bulk assign and due date actions; a
        /// non-editable submitted walk gets force close when allowed; delete depends only on its
        /// permission.
        /// </summary>
        async void OpenMoreDialog()
        {
            var actions = new List<string>();

            if (IsEditable)
            {
                if (QuickWalk.QuickTasks?.Count > 0)
                {
                    actions.Add(AppStrings.AssignAllTasks);
                    actions.Add(AppStrings.SetAllDueDates);
                }
            }
            else
            {
                if (QuickWalk.IsSubmitted && CanForceClose())
                {
                    actions.Add(AppStrings.ForceClose);
                }
            }

            if (PermissionService.HasPermissionForDeleteQuickWalk())
            {
                actions.Add(AppStrings.DeleteQuickWalk);
            }

            var selectedElement = await UserDialogs.Instance.ActionSheetAsync(
                AppStrings.QUICKQALK_OPTIONS, AppStrings.Cancel, null, null, actions.ToArray());
            // The choice is matched against the localized labels; Cancel or any other answer
            // matches none and does nothing.
            if (selectedElement == AppStrings.DeleteQuickWalk)
            {
                await DeleteQuickWalk();
            }
            else if (selectedElement == AppStrings.ForceClose)
            {
                await ForceClose();
            }
            else if (selectedElement == AppStrings.AssignAllTasks)
            {
                await AssignAllTasks();
            }
            else if (selectedElement == AppStrings.SetAllDueDates)
            {
                await SetAllDueDates();
            }
        }

        /// <summary>
        /// Needs P813 permission and the user's login location id equal to the walk's location id.
        /// </summary>
        bool CanForceClose()
        {
            return PermissionService.HasP813Permission()
                && Equals(UserProfileService.Profile?.LoginLocation?.Id, QuickWalk?.Location?.Id);
        }
        
        async Task DeleteQuickWalk()
        {
            var deleteQW = await UserDialogs.Instance.ConfirmAsync(
                AppStrings.ByTappOkWillDeleteQWAndTasks,
                AppStrings.DeleteQuickWalk,
                AppStrings.OK,
                AppStrings.Cancel);

            if (!deleteQW)
            {
                return;
            }

            // Subscriptions end before the walk is marked deleted and removed, so updates caused
            // by the deletion do not reach this screen.
            UnsubscribeAll();
            QuickWalk.IsDeleted = true;
            QuickWalkService.Delete(QuickWalk.Id);
            // A just created walk's summary was opened over its create page: both close back to the list.
            await NavigationService.CloseAsync(this, true, null, JustCreated ? typeof(QuickWalkListViewModel) : null, !JustCreated);
        }

        async Task ForceClose()
        {
            var confirm = await UserDialogs.Instance.ConfirmAsync(
                AppStrings.ByTappOkWillForceAllTasksClose,
                AppStrings.ForceClose,
                AppStrings.OK,
                AppStrings.Cancel);

            if (!confirm)
            {
                return;
            }
            
            // A success toast appears only when the status change returns a response.
            var response = await QuickWalkService.ChangeStatus(QuickWalk.Id, QuickWalkStatus.Closed);
            if (response != null)
            {
                StringHelper.ToToast(AppStrings.Successful, ToastType.Success);
            }
        }

        async Task AssignAllTasks()
        {
            // The organization's setting decides whether all tasks go to a role at the location or
            // to one user picked from the location's assignees.
            if (UserProfileService.Profile.Organization.GlobalSettings.QuickTaskAssignedTo == QuickTaskAsignedToOptions.RoleLocation)
            {
                await SelectRole(OnAllTasksAssignedToRole);
            }
            else
            {
                await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(
                    new SimpleLocalSearchDataProvider(async obj => await SynchronizeUsers(), null),
                    initVm =>
                    {
                        initVm.AllowOfflineExecution = true;
                        initVm.BarTitle = AppStrings.AssignToTitle;
                        initVm.AlwaysNotifyClose = true;
                        initVm.OnCloseCallback = OnAllTasksAssignedToUser;
                        initVm.EmptyListPlaceholder = AppStrings.NoUsersFound;
                        initVm.SubscribeSelector<User, UserVm>(
                            UserService,
                            UserService.AssigneesByLocationId,
                            QuickWalk.LocationId);
                    });
            }
        }

        /// <summary>
        /// Starts a full user synchronization, then returns the managed assignees of the walk's
        /// location mapped to view models.
        /// </summary>
        async Task<IList<UserVm>> SynchronizeUsers()
        {
            UserService.SynchronizeAll();
            return Mapper.Map<IList<UserVm>>(await UserService.GetAllManagedAssignees(QuickWalk.LocationId));
        }

        /// <summary>
        /// A role clears each task's user so a task holds a role or a user, not both; the walk is
        /// saved even when the selector returns something other than a role.
        /// </summary>
        async void OnAllTasksAssignedToRole(object param)
        {
            if (param is RoleLevelVm role)
            {
                foreach (var task in QuickWalk.QuickTasks)
                {
                    task.AssignedUser = null;
                    task.AssignedRole = role;
                }
            }

            await UpdateQuickWalk();
        }

        /// <summary>
        /// Unlike the role path, the walk is saved only when a user was actually chosen.
        /// </summary>
        async void OnAllTasksAssignedToUser(object param)
        {
            if (param is UserVm user)
            {
                foreach (var task in QuickWalk.QuickTasks)
                {
                    task.AssignedUser = user;
                    task.AssignedRole = null;
                }

                await UpdateQuickWalk();
            }
        }

        /// <summary>
        /// The picker starts at today, and the chosen date goes to UpdateDueDates.
        /// </summary>
        async Task SetAllDueDates()
        {
            await NavigationService.OpenModalAsync<DateSelectorViewModel>(
                null,
                initVm =>
                {
                    initVm.InitSelectedDate(DateTime.Today);
                    initVm.BarTitle = AppStrings.SetAllDueDates;
                    initVm.SelectDateButtonTitle = AppStrings.SetDueDate;
                    initVm.OnCloseCallback = UpdateDueDates;
                });
        }

        /// <summary>
        /// Non-date results and an empty task list save nothing; otherwise every task gets the same
        /// due date and the walk is saved once.
        /// </summary>
        async void UpdateDueDates(object param)
        {
            if (param is DateTime date)
            {
                if (QuickWalk.QuickTasks?.Count == 0)
                {
                    return;
                }

                foreach (var task in QuickWalk.QuickTasks)
                {
                    task.DueDate = date;
                }

                await UpdateQuickWalk();
            }
        }

        /// <summary>
        /// Lists distributed task receiver roles for the walk location's level, and the caller's
        /// callback receives the selection.
        /// </summary>
        async Task SelectRole(CloseCallbackDelegate closeCallbackDelegate)
        {
            await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(
                new SimpleLocalSearchDataProvider(async obj => await SynchronizeRoles()),
                initVm =>
                {
                    initVm.AllowOfflineExecution = true;
                    initVm.BarTitle = AppStrings.ChooseRole;
                    initVm.OnCloseCallback = closeCallbackDelegate;
                    initVm.EmptyListPlaceholder = AppStrings.NoRoles;
                    initVm.SubscribeSelector<Role, RoleLevelVm>(
                        RoleService, 
                        RoleService.DistributedTaskReceiverRolesByLevelId,
                        QuickWalk?.Location?.LevelId.ToNullableString());
                });
        }

        /// <summary>
        /// Starts a full role synchronization, then maps the receiver roles for the walk location's
        /// level.
        /// </summary>
        async Task<IList<RoleLevelVm>> SynchronizeRoles()
        {
            RoleService.SynchronizeAll();
            var mapper = Mapper;
            var avalaibleRoles = await RoleService.GetAllDistributedReceiverRoles(QuickWalk?.Location?.LevelId.ToNullableString());
            return mapper.Map<IList<RoleLevelVm>>(avalaibleRoles);
        }

        /// <summary>
        /// Opens the creator in edit mode for this walk with the role and user passed in and the
        /// mode saved earlier. The task type goes into a static property of
        /// CreateQuickWalkViewModel, which every instance shares.
        /// </summary>
        async void OpenCreateQWViewModel(RoleLevelVm role, UserVm user)
        {
            await NavigationService.OpenAsync<CreateQuickWalkViewModel>(
                    QuickWalk.Id,
                    initVm =>
                    {
                        initVm.IsEditMode = true;
                        initVm.QTRole = role;
                        initVm.User = user;
                        initVm.CreateTaskMode = _chosenMode;
                        CreateQuickWalkViewModel.CreatedTaskType = _chosenCreateTaskType;
                    });
        }
    }
}
