/*
 * Drives the lifecycle of the screen that creates or edits a corporate task. Initialize turns the
 * navigation data (a quick task, a corporate task or nothing) into CorporateTask, works out user
 * or role assignment, priorities, task type and defaults, and subscribes to attachment, location
 * and default-category data. LoadData then synchronizes the backing services one after another.
 * Save checks IsSaveBtnAvailable, strips the fields that do not fit the chosen assignment and
 * type, and sends the mapped task to the service or hands it to OnUpdateCallback. Switching task
 * type runs SetTaskType, which reshapes the panels on the main thread, and Dispose drops the
 * callbacks and the user listener.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using AutoMapper;
using Syncfusion.DataSource.Extensions;
using ZennoVex.Controls.PhotoCarouselView;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Models.StoreVisits;
using ZennoVex.Models.Tasks;
using ZennoVex.Models.Tasks.CorporateTasks;
using ZennoVex.Models.Tasks.QuickTasks;
using ZennoVex.Models.Tasks.QuickWalkTasks;
using ZennoVex.Models.Tasks.Requirements;
using ZennoVex.Models.Tasks.Subtasks;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Models.UserProfile;
using ZennoVex.Services.App.Services;
using ZennoVex.Services.App.Subscriptions;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Tasks.TaskCreationList;
using Xamarin.Forms;

namespace ZennoVex.ViewModels.Tasks.CreateEdit
{
    public partial class CreateTaskViewModel : CachingBaseViewModel
    {
        #region Properties

        /// <summary>
        /// Also decides when OnUpdateCallback fires in Save: after a successful service call, with
        /// the view model, or in place of that call, with a freshly mapped model.
        /// </summary>
        public bool CreateTaskAutomatically { get; set; } = true;

        public bool IsNoDueDateAvailable { get; set; } = true;

        /// <summary>
        /// Cleared only in Initialize, when the navigation data is a QuickWalkTaskVm.
        /// </summary>
        public bool IsLevelAvailable { get; set; } = true;

        /// <summary>
        /// Each read of these properties builds a new LockedCommand instance.
        /// </summary>
        public ICommand RecurringSettingsTapHeaderCommand => new LockedCommand(RecurringSettingsTapHeader);
        public ICommand RecurringSettingsOpenCommand => new LockedCommand(RecurringSettingsOpen);

        #endregion

        public CreateTaskViewModel()
        {
            BarTitle = AppStrings.NewTask;
            CorporateTask = new CorporateTaskVm();
            // The requirement cap is 4 when the actual-work-effort requirement setting is on and 3
            // otherwise. Settings and UserSettings are read without null checks, so they must
            // already be loaded.
            _maxRequirementsCount = UserProfileService.Settings.UserSettings.ShowActualWorkEffortRequirement ? 4 : 3;

            this.RedeliverPropertyChanges(nameof(IsPopoverVisible), nameof(IsNudgePickerShouldBeVisible));
        }

        private string _description = string.Empty;
        /// <summary>
        /// SetTaskType reads this together with _activeTaskType to skip location invalidation when
        /// the switch is only between Task and RecurringTask.
        /// </summary>
        private CreationTaskTypes _previousTaskType = CreationTaskTypes.Task;
        private CreationTaskTypes _activeTaskType = CreationTaskTypes.Task;
        private bool _isAdvancedTask = true;
        private ObservableCollection<CarouselImageData> _images = new ObservableCollection<CarouselImageData>();
        private IList<PriorityDescriptionVm> _priorities = new List<PriorityDescriptionVm>();
        private IList<LocationVm> _locations = new List<LocationVm>();
        private bool _isNotificationsEnabled = true;
        private readonly IList<AttachmentVm> _imagesToDelete = new List<AttachmentVm>();

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);
            var requireDep = UserProfileService.Settings.UserSettings.RequireDistributedDepartment;
            // The placeholder is built first because the quick-task branch below uses it as a
            // fallback. Its name marks it as required for department managers or when the setting
            // demands it, and IsSaveBtnAvailable blocks saving while a department with the
            // required name is in the list.
            _emptyDepartment = (PermissionService.IsUserDepartmentManager() || requireDep) 
                ? new DistributionDepartmentVm
                {
                    Name = AppStrings.ChooseDepartmentRequired
                } 
                : new DistributionDepartmentVm
                {
                    Name = AppStrings.ChooseDepartmentOptional
                };
            IsDataAvailable = true;
            AddApiStateListenerToService(AttachmentService);

            // This check stands on its own, apart from the quick/corporate branch below.
            if (navigationData is QuickWalkTaskVm)
            {
                IsLevelAvailable = false;
            }

            if (navigationData is QuickTaskVm quickTask)
            {
                CorporateTask = Mapper.Map<QuickTaskVm, CorporateTaskVm>(quickTask);
                CorporateTask.Level = quickTask.AssignedRole?.Level;
                var distributionDepartment = quickTask.AssignedRole?.Department;
                // A department is taken only when it exists and has a non-zero Id. A role whose
                // department has Id 0 yields a list holding just the placeholder.
                CorporateTask.DistributionDepartments = distributionDepartment != null && distributionDepartment.Id != 0
                    ? new ObservableCollection<DistributionDepartmentVm>
                        {Mapper.Map<DepartmentInfoModelVm, DistributionDepartmentVm>(distributionDepartment)}
                    : new ObservableCollection<DistributionDepartmentVm> {_emptyDepartment};
                IsTaskEditing = true;
            }
            else if (navigationData is CorporateTaskVm corporateTask)
            {
                // The instance is kept as passed in, so edits land on the caller's object.
                CorporateTask = corporateTask;
                IsTaskEditing = true;
                CorporateTask.Level = corporateTask.AssignedRole?.Level;
            }

            // This must run after CorporateTask is set, because the role default reads its
            // AssignedRole and AssignedUser.
            IsTaskToUser = !IsTaskShouldBeAssignedToRoleByDefault();
            // Only active priorities are offered to the picker.
            Priorities = Mapper.Map<IList<ZennoVex.Services.App.Models.Tasks.PriorityDescription>, IList<PriorityDescriptionVm>>(UserProfileService.Settings?.Priorities)
                .ToList()
                .Where(x => x.IsActive)
                .ToList();
            Priority = CorporateTask.Priority;
            // The deactivated state is pushed onto every existing requirement and location so
            // their item views follow the screen.
            CorporateTask.Requirements.ForEach(x => { x.IsSettingsDeactivated = IsSettingsDeactivated; });
            CorporateTask.DistributionLocations.ForEach(x => { x.IsSettingsDeactivated = IsSettingsDeactivated; });
            SetupTaskType();
            SetupAssignedUser();
            // New tasks get default values. Edited tasks keep theirs: user-assigned ones are
            // re-selected as user tasks, and the active type follows the quick or recurring flag,
            // staying Task otherwise.
            if (!IsTaskEditing)
                SetupDefaultValues();
            else
            {
                if (!CorporateTask.IsRoleTask)
                    SelectUserRole(true);
                if (CorporateTask.IsQuickTask)
                    ActiveTaskType = CreationTaskTypes.QuickTask;
                else if (CorporateTask.IsRecurringTask) ActiveTaskType = CreationTaskTypes.RecurringTask;
            }

            // The department sync is started without being awaited, so Initialize continues at
            // once.
            _ = SetupDistributionDepartment();

            // Attachments are looked up by the task's UniqueGuid, which is also the key Save uses
            // when adding them.
            this.SubscribeOnList<Attachment, AttachmentVm>(
                service: AttachmentService,
                onNewDataDelegate: OnAttachmentsLoaded,
                id: CorporateTask.UniqueGuid,
                template: AttachmentService.AttachmentsByOwningEntityId);

            this.SubscribeOnList<Location, LocationVm>(
                service: LocationService,
                onNewDataDelegate: OnLocationsChanged,
                template: LocationService.ReportingLocationsDataSetTemplate);

            this.Subscribe<TaskCategory, TaskCategoryVm>(
                service: TaskCategoryService,
                onNewDataDelegate: OnDefaultTaskCategoryChanged,
                template: TaskCategoryService.DefaultTaskCategoryDataSetTemplate);
            // Description is set after a 300 ms delay on the main thread. A null task gives a null
            // description.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Task.Delay(300);
                Description = CorporateTask?.Description;
            });
        }

        /// <summary>
        /// Each synchronization is awaited before the next one starts: categories, locations,
        /// users, roles, then attachments.
        /// </summary>
        public override async Task LoadData()
        {
            await base.LoadData();

            await SynchronizeTaskCategories();

            await LocationService.SynchronizeAll();
            await UserService.SynchronizeAll();
            await RoleService.SynchronizeAll();
            await SynchronizeAttachments();
        }

        /// <summary>
        /// Returns true on every path to mark the close as handled. When OnCancel is set, its
        /// result alone decides whether the screen closes. Otherwise the user confirms with a
        /// message that depends on whether the task is being edited or created.
        /// </summary>
        public override async Task<bool> HandleClose()
        {
            if (OnCancel != null)
            {
                if (await OnCancel())
                    await NavigationService.CloseAsync(this);
                return true;
            }

            if (await UserDialogs.Instance.ConfirmAsync(
                IsTaskEditing ? AppStrings.CancelTaskEditMessage : AppStrings.CancelTaskCreateMessage, AppStrings.AreYouSure, AppStrings.Yes,
                AppStrings.No))
                await NavigationService.CloseAsync(this);
            return true;

        }

        public override void Dispose()
        {
            // Delegates are nulled so that holders of these callbacks are no longer referenced
            // after disposal.
            OnHideKeyboard = null;
            OnCancel = null;
            OnSubtaskUpdate = null;
            InvalidateDropDowns = null;
            // The user listener exists only once a users popup has subscribed, so unsubscribing is
            // guarded.
            if (_usersListener != null)
            {
                Unsubscribe(UserService, _usersListener);
                _usersListener = null;
                _usersPopupVm = null;
            }

            base.Dispose();
        }

        private void SetupDefaultValues()
        {
            CorporateTask.DueDate = DateTime.Now;
            if (UserProfileService.Settings?.DefaultPriority != null)
            {
                // The default priority is cast directly to PriorityVm and overrides the priority
                // read from the task in Initialize.
                Priority = (PriorityVm)UserProfileService.Settings.DefaultPriority;
            }

            ResetAdvancedData();
        }

        private async Task SetupDistributionDepartment()
        {
            await DistributionDepartmentService.SynchronizeAll();
        }

        private void OnDefaultTaskCategoryChanged(TaskCategoryVm defaultTaskCategory)
        {
            // The task's type is replaced only while it still equals the previous default and the
            // new default differs. For example, with previous default 5, type 5 and new default 7,
            // the type becomes 7; if the user had picked 9, it stays 9. On the first call both are
            // null, so the ids match.
            if (_lastDefaultTaskCategory?.Id == CorporateTask.Type?.Id)
                if (_lastDefaultTaskCategory?.Id != defaultTaskCategory?.Id)
                    CorporateTask.Type = defaultTaskCategory;
            _lastDefaultTaskCategory = defaultTaskCategory;
        }

        /// <summary>
        /// CallerMemberName fills in the calling member's name. Called from a panel's property,
        /// that panel stays open and the rest collapse. Called without an argument from another
        /// method, such as SetTaskType, all six collapse.
        /// </summary>
        private void CollapsePanels([System.Runtime.CompilerServices.CallerMemberName] string exceptPanelName = null)
        {
            if (exceptPanelName != nameof(IsSubtasksExpanded)) IsSubtasksExpanded = false;
            if (exceptPanelName != nameof(IsRecurringSettingsExpanded)) IsRecurringSettingsExpanded = false;
            if (exceptPanelName != nameof(IsRequirementsExpanded)) IsRequirementsExpanded = false;
            if (exceptPanelName != nameof(IsOwnerLocationExpanded)) IsOwnerLocationExpanded = false;
            if (exceptPanelName != nameof(IsOtherDetailsExpanded)) IsOtherDetailsExpanded = false;
            if (exceptPanelName != nameof(IsNotifyExpanded)) IsNotifyExpanded = false;
        }

        public override bool IsSaveBtnAvailable()
        {
            // The checks run in order and the first failure wins. A role-assigned task needs at
            // least one distribution location.
            if (CorporateTask == null || IsLoading) return false;
            if (IsRecurringTask && !CorporateTask.RecurringSettings.IsInitialized) return false;
            if (IsDistributionDepartmentAvailable && CorporateTask.DistributionDepartments.Any(x => x?.Name == AppStrings.ChooseDepartmentRequired))
                return false;
            if (!_isTaskToUser && CorporateTask.DistributionLocations?.Any() != true) return false;
            // A title is always required. A null assignee Id compares as false against 0, so a
            // user or role without an Id fails the check. Help-ticket tasks also need a support
            // group Id.
            var isAllRequiredFieldsFilled = !string.IsNullOrWhiteSpace(CorporateTask.Title);
            if (isAllRequiredFieldsFilled && IsTaskToUser)
                isAllRequiredFieldsFilled = CorporateTask.AssignedUser?.Id > 0;
            if (isAllRequiredFieldsFilled && !IsTaskToUser)
                isAllRequiredFieldsFilled = CorporateTask.AssignedRole?.Id > 0;
            if (isAllRequiredFieldsFilled && CorporateTask.HelpTicketIntegration)
                isAllRequiredFieldsFilled = CorporateTask.SupportGroup?.Id != null;
            return isAllRequiredFieldsFilled;
        }

        public override async Task Save()
        {
            // The IsLoading check blocks a second save while one is running.
            if (IsLoading) return;
            IsPriorityPopupVisible = false;
            if (!IsSaveBtnAvailable())
            {
                await ShowAlertMessageAboutRequiredFields();
                return;
            }

            IsLoading = true;
            // The description is edited apart from the task, so it is copied back before mapping.
            CorporateTask.Description = Description;
            try
            {
                // Data that belongs to the other assignment mode is cleared. User tasks lose their
                // role, subtasks and locations; role tasks lose their assigned users.
                if (IsTaskToUser)
                {
                    CorporateTask.AssignedRole = null;
                    CorporateTask.SubTasks = new ObservableCollection<SubtaskVm>();
                    CorporateTask.DistributionLocations = new ItemGroup<LocationVm>();
                }
                else
                {
                    CorporateTask.AssignedUsers = new ObservableCollection<UserVm>();
                }

                if (StoreVisitId != null)
                {
                    CorporateTask.ParentStoreVisitName = StoreVisitName;
                    CorporateTask.ParentStoreVisitId = StoreVisitId;
                }

                if (IsQuickTask)
                {
                    // Quick tasks never carry requirements or subtasks.
                    CorporateTask.Requirements = new ObservableCollection<RequirementVm>();
                    CorporateTask.SubTasks = new ObservableCollection<SubtaskVm>();
                }

                CorporateTask.QuestionId = StoreVisitQuestionId;
                CorporateTask.SectionId = StoreVisitSectionId;
                CorporateTask.IsQuickTask = IsQuickTask;

                // The chosen level is copied onto the role before subtask validation reads the
                // role's LevelId.
                if (CorporateTask.AssignedRole != null && CorporateTask.Level != null)
                    CorporateTask.AssignedRole.LevelId = _corporateTask.Level.Id;
                // A true result from ValidateSubtasks stops the save. The finally block still
                // resets IsLoading.
                if (CorporateTask.AssignedRole != null && await ValidateSubtasks(CorporateTask.AssignedRole?.LevelId ?? 0)) return;

                CorporateTask.IsRecurringTask = IsRecurringTask;

                var result = true;
                // predistrTask is the model sent to the service. Attachments and the callback each
                // get their own separate mapping.
                var predistrTask = Mapper.Map<CorporateTaskVm, CorporateTask>(CorporateTask);
                // A department without an Id is the placeholder (a role read back without a
                // department gives none), so the whole list is dropped rather than sent.
                if(predistrTask.DistributionDepartments?.Any(x => x?.Id == null) == true)
                    predistrTask.DistributionDepartments?.Clear();
                // When CreateTaskAutomatically is false the mapped task goes to OnUpdateCallback
                // once and no task is sent to the service here; the attachments are still added
                // below, as the quick walk editors read them back by the task's guid.
                if (CreateTaskAutomatically)
                {
                    // Recurring-task attachments are added before the task is sent, and other
                    // attachments only after success.
                    if (IsRecurringTask)
                        await AddAttachments(AttachmentType.RecurringTask,
                            Mapper.Map<CorporateTaskVm, CorporateTask>(CorporateTask));

                    // With settings deactivated the task already exists, so it is edited rather
                    // than created. A validation due date earlier than the due date is raised to
                    // match it.
                    if (IsSettingsDeactivated)
                    {
                        if (predistrTask.TaskValidation?.DueDate != null && predistrTask.DueDate != null)
                            if (predistrTask.TaskValidation.DueDate < predistrTask.DueDate)
                                predistrTask.TaskValidation.DueDate = predistrTask.DueDate;
                        predistrTask.UpdateTranslation();
                        result = await CorporateTaskService.Edit(predistrTask) != null;
                    }
                    else
                    {
                        result = await CorporateTaskService.Create(predistrTask) != null;
                    }
                }
                else
                {
                    OnUpdateCallback?.Invoke(Mapper.Map<CorporateTaskVm, CorporateTask>(CorporateTask));
                }

                // result stays true when the task is not created automatically, so attachments and
                // closing still happen.
                if (result)
                {
                    if (!IsRecurringTask)
                        await AddAttachments(AttachmentType.CorporateTask, Mapper.Map<CorporateTaskVm, CorporateTask>(CorporateTask));
                    if (CreateTaskAutomatically)
                        OnUpdateCallback?.Invoke(CorporateTask);
                    // The close waits 3000 ms and passes CorporateTask back as the navigation
                    // result.
                    await Task.Delay(3000);
                    await NavigationService.CloseAsync(this, true, CorporateTask);
                }
            }
            finally
            {
                IsLoading = false;
            }
        }

        public bool IsTaskShouldBeAssignedToRoleByDefault()
        {
            // Since && binds tighter than ||, a task with a role Id defaults to role assignment
            // outright. Otherwise it needs no assigned user and either the organization's
            // RoleLocation setting or a non-quick task. Both cases also need the toggle row to be
            // visible. For example, a quick task under another setting with no role defaults to a
            // user.
            if ((CorporateTask?.AssignedRole?.Id > 0 ||
                (UserProfileService.Profile?.Organization?.GlobalSettings?.QuickTaskAssignedTo ==
                 QuickTaskAsignedToOptions.RoleLocation || !IsQuickTask) &&
                CorporateTask?.AssignedUser == null) && CanSeeAssignToToggleRow)
                return true;
            return false;
        }

        private void SetTaskType()
        {
            bool rebuildPanels = true;
            // IsQuickTask still holds the old type here, so panels are rebuilt only when the old
            // or new type is quick. Task to Recurring does not rebuild; Task to Quick does.
            if (!IsQuickTask && ActiveTaskType != CreationTaskTypes.QuickTask) rebuildPanels = false;
            IsAdvancedTask = ActiveTaskType == CreationTaskTypes.Task;
            IsQuickTask = ActiveTaskType == CreationTaskTypes.QuickTask;
            IsRecurringTask = ActiveTaskType == CreationTaskTypes.RecurringTask;
            OnPropertyChanged(nameof(SaveBtnColor));
            CheckDistributionDepartmentAvailability();
            OnPropertyChanged(nameof(IsDepartmentAddMoreEnabled));

            CollapsePanels();

            // The rest runs on the main thread and is not awaited. Recurring tasks always go to a
            // role by location, with the user and location tags deactivated.
            Device.InvokeOnMainThreadAsync(async () =>
            {
                IsUserTagDeactivated = IsRecurringTask;
                IsLocationTagDeactivated = IsRecurringTask;

                if (IsRecurringTask)
                {
                    IsTaskToUser = false;
                    SelectDistributionType(DistributionTypeVm.Location);
                }

                if (IsRecurringTask || IsQuickTask)
                    CorporateTask.DistributionDepartments = CorporateTask.DistributionDepartments.Take(1).ToObservableCollection();
                SetupNotifications();
                Priority = CorporateTask.Priority;

                // The panels are hidden, the code waits 400 ms, and they are shown again before
                // advanced data is reset.
                if (rebuildPanels)
                {
                    IsParameterPanelShow = false;
                    IsAdvancedPanelShow = false;
                    IsQTaskNotifyPanelShow = false;
                    await Task.Delay(400);
                    IsParameterPanelShow = true;
                    ToggleAdvancedOptions();
                    ResetAdvancedData();
                }

                // Locations are invalidated except when switching between Task and RecurringTask,
                // in either direction.
                if (!(_previousTaskType == CreationTaskTypes.Task && _activeTaskType == CreationTaskTypes.RecurringTask ||
                    _previousTaskType == CreationTaskTypes.RecurringTask && _activeTaskType == CreationTaskTypes.Task))
                    InvalidateLocations(CorporateTask.AssignedRole?.LevelId);
                InvalidateDropDowns?.Invoke();
            });
        }

        private void SetupTaskType()
        {
            // When the type toggle is hidden, the active type falls back to the one kind the
            // user's permissions allow.
            if (!CanSeeTaskTypeToggle)
            {
                if (IsQuickTask && !PermissionsService.HasQuickTaskCreatorPermissions())
                    ActiveTaskType = CreationTaskTypes.Task;
                else if (!IsQuickTask && !PermissionsService.HasAdvancedTaskCreationAndDistributionPermissions())
                    ActiveTaskType = CreationTaskTypes.QuickTask;
            }
        }

        private void ResetAdvancedData()
        {
            // Tasks with deactivated settings keep their advanced data untouched.
            if (IsSettingsDeactivated)
                return;
            CorporateTask.RequireSequentialCompletionOfSubtasks = false;
            CorporateTask.AllowCompleteBeforeStartDate = false;
            CorporateTask.HelpTicketIntegration = false;
            CorporateTask.EstWorkEffort = 0;
            // With no default corporate department, a placeholder named None is used instead.
            CorporateTask.CorporateDepartment = UserProfileService.Settings.UserSettings.DefaultCorporateDepartment == null ? new CorporateDepartmentVm { Name = AppStrings.None } : Mapper.Map<CorporateDepartment, CorporateDepartmentVm>(UserProfileService.Settings.UserSettings.DefaultCorporateDepartment);
            CorporateTask.Requirements = new ObservableCollection<RequirementVm>();
            OnPropertyChanged(nameof(IsAddRequirementVisible));
            CorporateTask.SubTasks = new ObservableCollection<SubtaskVm>();
            CorporateTask.Type = _lastDefaultTaskCategory;
            // The owner resets to the current profile, and any loaded locations are reapplied so
            // the location selection is rebuilt.
            OnOwnerSelected(Mapper.Map<User, UserVm>(UserProfileService.Profile));
            if (Locations.Count > 0) OnLocationsChanged(Locations);
        }

        private void OnTaskTypeToggled(object param)
        {
            if (IsSettingsDeactivated)
                return;
            // The command parameter's text is parsed into CreationTaskTypes. Setting
            // ActiveTaskType drives the type switch.
            ActiveTaskType = param.ToString().ConvertToEnum<CreationTaskTypes>();
        }

        private void OnUserRoleToggled()
        {
            // Recurring tasks are always role tasks, so the toggle is ignored for them.
            if (IsSettingsDeactivated || IsRecurringTask) return;
            SelectUserRole(!IsTaskToUser);
        }

        private void SelectUserRole(bool toUser)
        {
            CollapsePanels();
            IsParameterPanelShow = false;
            IsAdvancedPanelShow = false;
            IsQTaskNotifyPanelShow = false;
            IsTaskToUser = toUser;
            // A role task always gets a due date, defaulting to now. A user task drops any due
            // time.
            if (!IsTaskToUser)
            {
                if (!CorporateTask.DueDate.HasValue) CorporateTask.DueDate = DateTime.Now;
            }
            if (IsTaskToUser && CorporateTask.DueTime != null) CorporateTask.DueTime = null;

            // this part needed to solve animation problem -> to hide subviews
            IsParameterPanelShow = true;
            SetupNotifications();
            ToggleAdvancedOptions();
            InvalidateDropDowns?.Invoke();
        }

        private async Task ShowAlertMessageAboutRequiredFields()
        {
            await UserDialogs.Instance.AlertAsync(AppStrings.ThereAreStillRequiredFieldsNeedToBeFilled, AppStrings.RequiredFields, AppStrings.OK);
        }

        /// <summary>
        /// Both branches recompute the same two panel flags; only the order differs by task type.
        /// </summary>
        private void ToggleAdvancedOptions()
        {
            if (IsQuickTask)
            {
                CanSeeAdvancedOptions();
                CanSeeQuickTaskNotifications();
            }
            else
            {
                CanSeeQuickTaskNotifications();
                CanSeeAdvancedOptions();
            }
        }

        public void CanSeeAdvancedOptions()
        {
            try
            {
                // The advanced panel needs the permission, a non-quick task and at least one
                // available option. An exception is tracked and not rethrown, leaving the flag
                // unchanged.
                if (PermissionService.HasAdvancedTaskCreationAndDistributionPermissions() && !IsQuickTask && IsAnyAdvancedOptionAvailable)
                    IsAdvancedPanelShow = true;
                else
                    IsAdvancedPanelShow = false;
            }
            catch (Exception exception)
            {
                exception.TrackError();
            }
        }

        private void CanSeeQuickTaskNotifications()
        {
            if (IsQuickTask && IsNotificationsEnabled)
                IsQTaskNotifyPanelShow = true;
            else
                IsQTaskNotifyPanelShow = false;
        }

        /// <summary>
        /// Runs as async void from the location subscription and from ResetAdvancedData. The list
        /// is sorted by name, and the predefined location is fetched by Id when one is set.
        /// </summary>
        private async void OnLocationsChanged(IList<LocationVm> locations)
        {

            locations.ForEach(x => { x.IsSettingsDeactivated = _isSettingsDeactivated; });
            Locations = locations.OrderBy(x => x.Name).ToList();
            // LoginLocation is read without a null check, and its LevelId drives the location
            // invalidation.
            var location = UserProfileService.Profile.LoginLocation;
            if (PredefinedLocationId.HasValue)
            {
                var parsedLocation = await LocationService.Get(PredefinedLocationId.ToNullableString());
                if (parsedLocation != null) PredefinedLocation = parsedLocation;
            }

            // The created-on location is set from the login location only while settings are
            // active. Role subscription follows once locations are known.
            if (!_isSettingsDeactivated)
                OnCreatedOnLocationSelected(Mapper.Map<Location, LocationVm>(location));
            InvalidateLocations(location.LevelId);
            SubscribeOnRoles();
        }
    }
}
