/*
 * View-model state for a screen that creates or edits a corporate task, split across partial class
 * files. The wrapped CorporateTaskVm holds the task data, and flags here such as IsQuickTask,
 * IsRecurringTask, IsTaskToUser and IsSettingsDeactivated decide which options are shown or
 * locked. Setters raise change notifications for the derived properties that read them, so the
 * bindings stay in step. The priority, distribute-to, nudge and remove popups all drive the shared
 * IsPopoverVisible. Expanding a panel passes its name to CollapsePanels. Commands wrap methods
 * defined in other parts of the class, and services are resolved from Splat's Locator.Current.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ZennoVex.Extensions;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Splat;
using ZennoVex.Services.App.Models.UserProfile;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Models.Common;
using ZennoVex.ViewModels.Popups.Selectors;
using ZennoVex.Services.Utilities.Permissions;
using ZennoVex.Services.App.Services.Settings;
using ZennoVex.Services.App.Services.Tasks;
using ZennoVex.Models.Tasks.CorporateTasks;
using ZennoVex.Models.Tasks.Subtasks;
using ZennoVex.Services.App.Subscriptions;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Tasks.TaskCreationList;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Controls.PhotoCarouselView;
using ZennoVex.Helpers;
using ZennoVex.Models.Tasks;
using ZennoVex.Resources;

namespace ZennoVex.ViewModels.Tasks.CreateEdit
{
    public partial class CreateTaskViewModel : CachingBaseViewModel
    {
        private const int MaxUsers = 100;

        private CorporateTaskVm _corporateTask;
        private bool _isQuickTask;
        private bool _isRecurringTask;
        private bool _isTaskToUser;
        private bool _isTaskEditing;
        private LocationVm _selectedLocation;
        private UserVm _selectedAssignedUser;
        private DistributionDepartmentVm _selectedDepartment;
        private bool _isSingleUserTask;
        /// <summary>
        /// When non-null, IsDistributedToLocationsVisible and IsDistributeToVisible read false.
        /// </summary>
        private long? _predefinedLocationId;
        private bool _isDistributionDepartmentAvailable;
        private bool _isParameterPanelShow;
        private bool _isAdvancedPanelShow;
        private bool _isQTaskNotifyPanelShow;
        private bool _isSettingsDeactivated;
        private bool _isUserTagDeactivated;
        private bool _isLocationTagDeactivated;
        private bool _canSeeTaskTypeToggle;
        private bool _isSubtasksExpanded;
        private bool _isRecurringSettingsExpanded;
        private bool _isRequirementsExpanded;
        private bool _isOwnerLocationExpanded;
        private bool _isOtherDetailsExpanded;
        private bool _isNotifyExpanded;
        private bool _isPopoverVisible;
        private bool _isPriorityPopupVisible;
        private bool _isDistributeToPopupVisible;
        private bool _isNudgePickerShouldBeVisible;
        /// <summary>
        /// Kept as a string because the picker's items come from NudgeDays as strings; the setter
        /// converts it to a number for AutoNudgeNotificationVm.
        /// </summary>
        private string _selectedCountOfNudgeDays;
        /// <summary>
        /// This and the other service properties below call Locator.Current.GetService on every
        /// access rather than caching the instance.
        /// </summary>
        private IRoleService RoleService => Locator.Current.GetService<IRoleService>();
        private IDataChangeListener _usersListener;
        private CommonItemSelectorViewModel _usersPopupVm;
        private IAttachmentService AttachmentService => Locator.Current.GetService<IAttachmentService>();
        private ILocationService LocationService => Locator.Current.GetService<ILocationService>();
        private IUserService UserService => Locator.Current.GetService<IUserService>();
        private ICorporateTaskService CorporateTaskService => Locator.Current.GetService<ICorporateTaskService>();
        private IPermissionService PermissionsService => Locator.Current.GetService<IPermissionService>();
        private IUserKeyValueService UserKeyValueService => Locator.Current.GetService<IUserKeyValueService>();

        /// <summary>
        /// Reads "Create" only when CreateTaskAutomatically is true and settings are not
        /// deactivated, otherwise "Save"; the IsSettingsDeactivated setter raises a change for this
        /// name.
        /// </summary>
        public override string SaveBtnText =>
            CreateTaskAutomatically && !IsSettingsDeactivated ? AppStrings.Create : AppStrings.Save;

        public Action OnHideKeyboard;
        public Action InvalidateDropDowns;
        public Func<Task<bool>> OnCancel;
        public Action<bool> OnSubtaskUpdate;
        private List<CarouselImageData> _oldAttachments;
        private SubtaskVm _selectedSubtask;
        private int _maxRequirementsCount;
        private TaskCategoryVm _lastDefaultTaskCategory;
        /// <summary>
        /// The Priority setter pre-selects this notification option when the priority becomes
        /// Critical.
        /// </summary>
        private UserNotificationVm _notifyOwnerOnDistributionVm;
        private IDataChangeListener _rolesListener;
        private DistributionDepartmentVm _emptyDepartment;
        private bool _isSecondaryLocationsToggled;

        /// <summary>
        /// The setter passes this view model and the listed property names to
        /// RedeliverPropertyChanges on the new task, and only then raises CorporateTask's own
        /// change.
        /// </summary>
        public CorporateTaskVm CorporateTask
        {
            get => _corporateTask;
            set
            {
                _corporateTask = value;
                _corporateTask.RedeliverPropertyChanges(this, "SaveBtnColor",
                    "Title", "AssignedRole", "HelpTicketIntegration", "IsTaskToUser",
                    "IsInitialized", "DistributionLocations");
                OnPropertyChanged();
            }
        }

        public string Description
        {
            get => _description;
            set
            {
                _description = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The value being replaced is stored in _previousTaskType first. SetTaskType then runs
        /// before the change is raised, so listeners see any state it has already updated.
        /// </summary>
        public CreationTaskTypes ActiveTaskType
        {
            get => _activeTaskType;
            set
            {
                _previousTaskType = _activeTaskType;
                _activeTaskType = value;
                SetTaskType();
                OnPropertyChanged();
            }
        }

        public bool IsAdvancedTask
        {
            get => _isAdvancedTask;
            set { _isAdvancedTask = value; OnPropertyChanged(); }
        }

        public bool IsQuickTask
        { 
            get => _isQuickTask;
            set
            {
                _isQuickTask = value;
                OnPropertyChanged();

                // Converts an HTML description to plain text, and the order matters. Line and
                // paragraph breaks become CRLF and &nbsp; becomes a space before tags are
                // stripped; otherwise each <br> would vanish without leaving a newline. Example:
                // "<p>A</p><p>B<br/>C</p>" becomes "<p>A\r\nB\r\nC</p>" and then "A\r\nB\r\nC".
                // The lazy "<.*?>" removes each tag on its own. Each assignment raises a
                // Description change.
                if (_isQuickTask && !string.IsNullOrEmpty(Description))
                {
                    Description = Regex.Replace(Description,"(<br>|<br />|<br/>|</ br>|</br>|</p><p>)", "\r\n");
                    Description = Regex.Replace(Description, "&nbsp;", " ");
                    Description = Regex.Replace(Description, "<.*?>", string.Empty);
                }

                if (!_isSettingsDeactivated)
                {
                    // Runs when IsQuickTask is set either way, unless settings are deactivated.
                    // The result is true for a quick task whose organization setting is not
                    // RoleLocation, and always true when CanSeeAssignToToggleRow is false. A
                    // missing profile, organization or settings gives null, which counts as not
                    // RoleLocation. Turning quick mode off sets IsTaskToUser to
                    // !CanSeeAssignToToggleRow.
                    IsTaskToUser = 
                    (UserProfileService.Profile?.Organization?.GlobalSettings?.QuickTaskAssignedTo !=
                     QuickTaskAsignedToOptions.RoleLocation && IsQuickTask) || !CanSeeAssignToToggleRow;
                }
            }
        }

        public bool IsRecurringTask
        {
            get => _isRecurringTask;
            set 
            {
                _isRecurringTask = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsPriorityTagDeactivated));
            }
        }

        public bool IsTaskToUser
        {
            get
            {
                return _isTaskToUser;
            }
            set
            {
                // When IsUserOnlyTask holds, false is coerced to true, so such users can't switch
                // to a role task. Dependent visibility flags and department availability are
                // refreshed on every set.
                if (!value && IsUserOnlyTask)
                {
                    _isTaskToUser = true;
                }
                else
                {
                    _isTaskToUser = value;
                }

                OnPropertyChanged();
                OnPropertyChanged(nameof(CanChangeDistrOptionsForRoleTask));
                OnPropertyChanged(nameof(IsDistributeToVisible));
                CheckDistributionDepartmentAvailability();
            }
        }

        /// <summary>
        /// True for a department manager whose settings have distribution departments disabled.
        /// </summary>
        private bool IsUserOnlyTask =>
            PermissionsService.IsUserDepartmentManager() &&
            !UserProfileService.Settings.UserSettings.DistributionDepartmentsEnabled;

        public bool IsTaskEditing
        {
            get => _isTaskEditing;
            // Sets BarTitle, but raises no change for IsTaskEditing itself.
            set
            {
                _isTaskEditing = value;
                BarTitle = _isTaskEditing ? AppStrings.EditTask : AppStrings.NewTask;
            }
        }

        public ObservableCollection<CarouselImageData> Images
        {
            get => _images;
            set
            {
                _images = value;
                OnPropertyChanged();
            }
        }

        public IList<PriorityDescriptionVm> Priorities
        {
            get => _priorities;
            set
            {
                _priorities = value;
                OnPropertyChanged();
            }
        }

        public PriorityVm Priority
        {
            // Proxies CorporateTask.Priority, so CorporateTask must be assigned before this is
            // read or set.
            get => CorporateTask.Priority;
            set
            {
                CorporateTask.Priority = value;
                OnPropertyChanged();

                // Only selects the notify-receivers option and never clears it. Example: choosing
                // Critical and then Low leaves it selected.
                if (value == PriorityVm.Critical && !IsSettingsDeactivated && _notifyOwnerOnDistributionVm != null && UserProfileService.Settings.UserSettings.PreCheckNotifyTaskReceiversForCriticalTasks)
                {
                    _notifyOwnerOnDistributionVm.IsSelected = true;
                }

                // Closing the priority popup also hides the shared popover through
                // IsPriorityPopupVisible's setter.
                IsPriorityPopupVisible = false;
            }
        }

        public LocationVm SelectedLocation
        {
            get => _selectedLocation;
            set
            {
                _selectedLocation = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsRemoveLocationPopupVisible));
            }
        }

        public IList<LocationVm> Locations
        {
            get => _locations;
            set
            {
                _locations = value;
                OnPropertyChanged();
            }
        }


        public UserVm SelectedAssignedUser
        {
            get => _selectedAssignedUser;
            set
            {
                _selectedAssignedUser = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsRemoveUserPopupVisible));
            }
        }

        public DistributionDepartmentVm SelectedDepartment
        {
            get => _selectedDepartment;
            set
            {
                // When adding more departments isn't enabled, a non-null selection opens
                // department selection instead. The selection is then cleared, so the
                // remove-department popup doesn't show. Assigning null skips this branch.
                if (value != null && !IsDepartmentAddMoreEnabled)
                {
                    SelectDistributionDepartment();
                    _selectedDepartment = null;
                    OnPropertyChanged();
                    return;
                }

                _selectedDepartment = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsRemoveDepartmentPopupVisible));
            }
        }

        public bool IsDepartmentAddMoreEnabled
        {
            get
            {
                // True only for an editable task that is neither quick nor recurring and already
                // has a department with a non-empty Id. Example: a list holding one entry with an
                // empty Id gives false.
                if (!IsSettingsDeactivated && !IsQuickTask && !IsRecurringTask)
                {
                    return CorporateTask.DistributionDepartments.Any(x => !string.IsNullOrEmpty(x.Id));
                }

                return false;
            }
        }

        public bool IsSingleUserTask
        {
            get => _isSingleUserTask;
            set
            {
                _isSingleUserTask = value;
                OnPropertyChanged();
            }
        }

        public bool IsNotificationsEnabled
        {
            // The stored flag is combined with Notifications.Count > 0, so it reads false while
            // the task has no notifications, even after being set to true.
            get => _isNotificationsEnabled && CorporateTask.Notifications.Count > 0;
            set
            {
                _isNotificationsEnabled = value;
                OnPropertyChanged();
            }
        }

        public long? PredefinedLocationId
        {
            get => _predefinedLocationId;
            set
            {
                _predefinedLocationId = value;
                OnPropertyChanged(nameof(PredefinedLocationId));
                OnPropertyChanged(nameof(IsDistributedToLocationsVisible));
                OnPropertyChanged(nameof(IsDistributeToVisible));
            }
        }

        public RoleVm PredefinedRole { get; set; }

        public Location PredefinedLocation { get; set; }

        public string StoreVisitId { get; set; }
        public string StoreVisitName { get; set; }
        public string StoreVisitQuestionId { get; set; }
        public string StoreVisitSectionId { get; set; }

        public int MainTaskWorkEffort { get; set; }

        /// <summary>
        /// Hidden once the count reaches _maxRequirementsCount. Example: with a maximum of 5 and 5
        /// requirements, it reads false. Being computed, it refreshes only when a change for its
        /// name is raised.
        /// </summary>
        public bool IsAddRequirementVisible => CorporateTask.Requirements.Count < _maxRequirementsCount &&
                                               !IsSettingsDeactivated;

        public bool IsDistributedToLocationsVisible => PredefinedLocationId == null;
        /// <summary>
        /// Shown only when no location is predefined and the task goes to a role rather than a
        /// user.
        /// </summary>
        public bool IsDistributeToVisible => IsDistributedToLocationsVisible && !IsTaskToUser;

        public bool IsDistributionDepartmentAvailable
        {
            get => _isDistributionDepartmentAvailable;
            set
            {
                _isDistributionDepartmentAvailable = value;
                OnPropertyChanged();
            }
        }

        public bool IsParameterPanelShow
        {
            get => _isParameterPanelShow;
            set
            {
                _isParameterPanelShow = value;
                OnPropertyChanged();
            }
        }

        public bool IsAdvancedPanelShow
        {
            get => _isAdvancedPanelShow;
            set
            {
                _isAdvancedPanelShow = value;
                OnPropertyChanged();
            }
        }

        public bool IsQTaskNotifyPanelShow
        {
            get => _isQTaskNotifyPanelShow;
            set
            {
                _isQTaskNotifyPanelShow = value;
                OnPropertyChanged();
            }
        }

        public bool IsSettingsDeactivated
        {
            get => _isSettingsDeactivated;
            set
            {
                // Raises changes for the computed properties that read the deactivated flag, so
                // bound controls lock or unlock together.
                _isSettingsDeactivated = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(SaveBtnText));
                OnPropertyChanged(nameof(IsUserTagDeactivated));
                OnPropertyChanged(nameof(IsLocationTagDeactivated));
                OnPropertyChanged(nameof(IsPriorityTagDeactivated));
                OnPropertyChanged(nameof(IsDepartmentAddMoreEnabled));
            }
        }

        public bool IsUserTagDeactivated
        {
            // Settings deactivation overrides the stored flag, so setting it to false doesn't
            // unlock the tag while settings are deactivated.
            get => _isUserTagDeactivated || _isSettingsDeactivated;
            set
            {
                _isUserTagDeactivated = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Locked only for a recurring task whose settings are deactivated; both setters raise a
        /// change for this name.
        /// </summary>
        public bool IsPriorityTagDeactivated => IsSettingsDeactivated && IsRecurringTask;

        public string RecurringSettingsDetail => GetRecurringSettingsDetail();

        public bool IsLocationTagDeactivated
        {
            get => _isLocationTagDeactivated || _isSettingsDeactivated;
            set
            {
                _isLocationTagDeactivated = value;
                OnPropertyChanged(nameof(IsLocationTagDeactivated));
            }
        }

        public bool IsSecondaryLocationsToggled
        {
            get => _isSecondaryLocationsToggled;
            set
            {
                _isSecondaryLocationsToggled = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Needs both the organization setting and a role task.
        /// </summary>
        public bool IsAllowTaskCompletedBeforeDateVisible => UserProfileService.Settings.UserSettings.AllowCompleteBeforeStartDate && !IsTaskToUser;

        /// <summary>
        /// A role task alone (!IsTaskToUser) makes this true, whatever the permissions.
        /// </summary>
        public bool IsAnyAdvancedOptionAvailable => CanChangeRequirementsAndDistrOptions || !IsTaskToUser ||
                                                    CanChangeDistrOptionsForRoleTask || CanChangeDistrOptions ||
                                                    IsAdvancedTaskNotificationsEnabled;

        public bool CanChangeRequirementsAndDistrOptions => PermissionsService.HasP816Permission();
        /// <summary>
        /// Also depends on IsTaskToUser, whose setter raises a change for it.
        /// </summary>
        public bool CanChangeDistrOptionsForRoleTask => PermissionsService.HasDistrOptionsChangePermission() && !IsTaskToUser;
        public bool CanChangeDistrOptions => PermissionsService.HasDistrOptionsChangePermission();

        /// <summary>
        /// Both the quick-task permission and the advanced-task permission are required.
        /// </summary>
        public bool HavePermissionsToCreateQuickAndAdvancedTasks =>
            PermissionService.HasQuickTaskCreatorPermissions() && PermissionService.HasAdvancedTaskCreationAndDistributionPermissions();

        public bool HavePermissionsToCreateRecurringTasks => PermissionService.HasRecurringTaskCreatorPermissions() && !IsUserOnlyTask;

        public bool CanSeeTaskTypeToggle
        {
            get => _canSeeTaskTypeToggle;
            set 
            { 
                // The incoming value is masked by permissions. Example: setting true for a user
                // with neither permission pair stores false.
                _canSeeTaskTypeToggle = value && (HavePermissionsToCreateQuickAndAdvancedTasks || HavePermissionsToCreateRecurringTasks);
                OnPropertyChanged();
            }
        }

        public bool CanSeeAssignToToggleRow => PermissionService.HasDistrOptionsChangePermission();

        /// <summary>
        /// Needs the permission check and the organization's tickets module switched on.
        /// </summary>
        public bool HelpTicketIntegrationVisible =>
            PermissionsService.HasP818Permission() && UserProfileService.Profile.Organization.MobileModulesSettings.IsTicketsOn;

        public bool IsSubtasksExpanded
        {
            get => _isSubtasksExpanded;
            set
            {
                _isSubtasksExpanded = value;
                OnPropertyChanged();
                if (_isSubtasksExpanded)
                {
                    // Only expanding calls CollapsePanels, passing this panel's name; collapsing
                    // just stores false. The five panels below follow the same pattern.
                    CollapsePanels(nameof(IsSubtasksExpanded));
                }
            }
        }

        public bool IsRecurringSettingsExpanded
        {
            get => _isRecurringSettingsExpanded;
            set
            {
                _isRecurringSettingsExpanded = value;
                OnPropertyChanged();
                if (_isRecurringSettingsExpanded)
                {
                    CollapsePanels(nameof(IsRecurringSettingsExpanded));
                }
            }
        }

        public bool IsRequirementsExpanded
        {
            get => _isRequirementsExpanded;
            set
            {
                _isRequirementsExpanded = value;
                OnPropertyChanged();
                if (_isRequirementsExpanded)
                {
                    CollapsePanels(nameof(IsRequirementsExpanded));
                }
            }
        }

        public bool IsOwnerLocationExpanded
        {
            get => _isOwnerLocationExpanded;
            set
            {
                _isOwnerLocationExpanded = value;
                OnPropertyChanged();
                if (_isOwnerLocationExpanded)
                {
                    CollapsePanels(nameof(IsOwnerLocationExpanded));
                }
            }
        }

        public bool IsOtherDetailsExpanded
        {
            get => _isOtherDetailsExpanded;
            set
            {
                _isOtherDetailsExpanded = value;
                OnPropertyChanged();
                if (_isOtherDetailsExpanded)
                {
                    CollapsePanels(nameof(IsOtherDetailsExpanded));
                }
            }
        }

        public bool IsNotifyExpanded
        {
            get => _isNotifyExpanded;
            set
            {
                _isNotifyExpanded = value;
                OnPropertyChanged();
                if (_isNotifyExpanded)
                {
                    CollapsePanels(nameof(IsNotifyExpanded));
                }
            }
        }

        public override bool IsPopoverVisible
        {
            get => _isPopoverVisible;
            set
            {
                // The equality guard stops repeated notifications and ends the loop with popups
                // that set this flag. Example: setting false stores false and then sets
                // IsNudgePickerShouldBeVisible to false. If the picker was open, that sets
                // IsPopoverVisible to false again, which returns here at once.
                if(_isPopoverVisible == value)
                    return;

                _isPopoverVisible = value;

                if (!value)
                {
                    IsNudgePickerShouldBeVisible = false;
                }
                OnPropertyChanged();
            }
        }

        public bool IsPriorityPopupVisible
        {
            get => _isPriorityPopupVisible;
            set
            {
                if (_isPriorityPopupVisible == value)
                    return;

                _isPriorityPopupVisible = value;
                // Mirrors into the shared popover. Hiding the popover elsewhere doesn't reset this
                // flag.
                IsPopoverVisible = _isPriorityPopupVisible;
                OnPropertyChanged();
            }
        }

        public bool IsDistributeToPopupVisible
        {
            get => _isDistributeToPopupVisible;
            set
            {
                _isDistributeToPopupVisible = value;
                // Unlike the priority and nudge flags, this setter has no equality check, so every
                // set re-applies the popover state and raises a change.
                IsPopoverVisible = _isDistributeToPopupVisible;
                OnPropertyChanged();
            }
        }

        public bool IsRemoveLocationPopupVisible
        {
            // Derived from the selection, so a location selected while settings are deactivated
            // doesn't show the popup.
            get => SelectedLocation != null && !IsSettingsDeactivated;
            set
            {
                // Ignored entirely while settings are deactivated, so the selection isn't cleared
                // and the popover doesn't change.
                if (IsSettingsDeactivated)
                {
                    return;
                }

                if (!value)
                {
                    // Clearing the selection also raises this property's change through
                    // SelectedLocation's setter.
                    SelectedLocation = null;
                }

                IsPopoverVisible = value;
                OnPropertyChanged(nameof(IsRemoveLocationPopupVisible));
            }
        }

        public bool IsRemoveUserPopupVisible
        {
            // Shows whenever a user is selected; it has no settings-deactivated check, unlike the
            // location variant.
            get => SelectedAssignedUser != null;
            set
            {
                if (!value)
                {
                    SelectedAssignedUser = null;
                }

                IsPopoverVisible = value;
                OnPropertyChanged(nameof(IsRemoveUserPopupVisible));
            }
        }

        public bool IsRemoveDepartmentPopupVisible
        {
            get => SelectedDepartment != null;
            set
            {
                if (!value)
                {
                    // Assigning null passes straight through SelectedDepartment's setter,
                    // bypassing its redirect branch.
                    SelectedDepartment = null;
                }

                IsPopoverVisible = value;
                OnPropertyChanged(nameof(IsRemoveDepartmentPopupVisible));
            }
        }

        /// <summary>
        /// True only for non-quick tasks with notifications enabled and present.
        /// </summary>
        public bool IsAdvancedTaskNotificationsEnabled => !IsQuickTask && IsNotificationsEnabled;
        public bool IsNudgePickerShouldBeVisible
        {
            get => _isNudgePickerShouldBeVisible;
            set
            {
                if (_isNudgePickerShouldBeVisible == value)
                    return;

                _isNudgePickerShouldBeVisible = value;
                IsPopoverVisible = _isNudgePickerShouldBeVisible;
                OnPropertyChanged();
            }
        }

        public ObservableList<string> NudgeDays
        {
            // Builds a fresh list of the strings "1" to "14" on every read.
            get => new ObservableList<string>(Enumerable.Range(1, 14).ToList().ConvertAll((x) => x.ToString()));
        }

        public string SelectedCountOfNudgeDays
        {
            get => _selectedCountOfNudgeDays; 
            set
            {
                _selectedCountOfNudgeDays = value;
                OnPropertyChanged();
                if (AutoNudgeNotificationVm != null)
                {
                    // Pushes the parsed count into the nudge model when one is set. Example: "7"
                    // gives Count 7. Without a model, only the string is kept.
                    AutoNudgeNotificationVm.Count = StringExtension.ToInt(SelectedCountOfNudgeDays);
                }
            }
        }

        public AutoNudgeNotificationVm AutoNudgeNotificationVm { get; set; }

        /// <summary>
        /// Appends Selected or NotSelected from IsDistributionToLocation. The next property negates
        /// the same test, so exactly one of the two reads Selected.
        /// </summary>
        public string AccessibilityDistributeLocation => AppStrings.Location + " " + (CorporateTask.IsDistributionToLocation ? AppStrings.Selected : AppStrings.NotSelected);
        public string AccessibilityDistributeIndividual => AppStrings.Location + " " + (!CorporateTask.IsDistributionToLocation ? AppStrings.Selected : AppStrings.NotSelected);

        /// <summary>
        /// Every read of a command property creates a new LockedCommand around the named method.
        /// </summary>
        public ICommand TaskTypeToggledCommand => new LockedCommand(OnTaskTypeToggled);

        public ICommand UserRoleToggledCommand => new LockedCommand(OnUserRoleToggled);

        public ICommand ImageDeleteCommand => new LockedCommand(ImageDelete);

        public ICommand MediaCommand => new LockedCommand(AddAttachment);

        public ICommand SelectRoleCommand => new LockedCommand(SelectRole);

        public ICommand SelectLevelCommand => new LockedCommand(SelectLevel);
        public ICommand AddSubtaskCommand => new LockedCommand(AddSubtask);
        public ICommand EditSubtaskCommand => new LockedCommand(EditSubtask);

        public ICommand RemoveSubtaskCommand => new LockedCommand(RemoveSubtask);
             
        public ICommand SelectSubtasksInSequencesCommand => new LockedCommand(SelectSubtasksInSequences);

        public ICommand SelectAllowCompleteBeforeStartDateCommand => new LockedCommand(SelectAllowCompleteBeforeStartDate);
        public ICommand AddRequirementCommand => new LockedCommand(AddRequirement);

        public ICommand ShowPriorityPopupCommand => new LockedCommand(ShowPriorityPopup);

        public ICommand SelectLocationCommand => new LockedCommand(SelectLocations);

        public ICommand LocationRemoveCommand => new LockedCommand(LocationRemove);

        public ICommand ShowDistributeToPopupCommand => new LockedCommand(ShowDistributeToPopup);

        public ICommand StartDateCommand => new LockedCommand(StartDateOpenPage);

        public ICommand DueDateCommand => new LockedCommand(EditTaskDueDate);

        public ICommand SelectTaskCategoryCommand => new LockedCommand(SelectTaskCategory);

        public ICommand SelectDepartmentCommand => new LockedCommand(SelectDepartment);

        public ICommand SelectOwnerCommand => new LockedCommand(SelectOwner);

        public ICommand SelectCreatedOnCommand => new LockedCommand(SelectCreatedOnLocation);
        public ICommand SelectEstimatedWorkEffortCommand => new LockedCommand(SelectEstimatedWorkEffort);

        /// <summary>
        /// These two lambdas pass a fixed DistributionTypeVm to the same SelectDistributionType
        /// method.
        /// </summary>
        public ICommand SelectLocationTaskTypeCommand => new LockedCommand(() => SelectDistributionType(DistributionTypeVm.Location));

        public ICommand SelectIndividualTaskTypeCommand => new LockedCommand(() => SelectDistributionType(DistributionTypeVm.Individual));
        private ITaskCategoryService TaskCategoryService => Locator.Current.GetService<ITaskCategoryService>();
        private ICorporateDepartmentService CorporateDepartmentService => Locator.Current.GetService<ICorporateDepartmentService>();
        private IDistributionDepartmentService DistributionDepartmentService => Locator.Current.GetService<IDistributionDepartmentService>();

        /// <summary>
        /// Both nudge commands run the same ToggleNudgeDaysDialog method.
        /// </summary>
        public ICommand ChooseNudgeDaysCommand => new LockedCommand(ToggleNudgeDaysDialog);

        public ICommand OpenNudgePickerCommand => new LockedCommand(ToggleNudgeDaysDialog);
        public ICommand AssignUserTagCommand => new LockedCommand(AssignUserTag);

        public ICommand AssignedUserRemoveCommand => new LockedCommand(AssignUserRemove);

        public ICommand DepartmentRemoveCommand => new LockedCommand(DepartmentRemove);

        public ICommand AssignedUserAddCommand => new LockedCommand(AssignedUserOpenPopup);

        public ICommand SelectSupportGroupCommand => new LockedCommand(SelectSupportGroup);
        public ICommand SelectDistributionDepartmentCommand => new LockedCommand(SelectDistributionDepartment);
        /// <summary>
        /// Uses a plain Xamarin.Forms Command rather than LockedCommand, unlike the surrounding
        /// commands.
        /// </summary>
        public ICommand NeedToRemoveRequirementCommand => new Command(NeedToRemoveRequirement);
        public ICommand EditDescriptionCommand => new LockedCommand(EditDescription);

    }
}
