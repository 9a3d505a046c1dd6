/*
 * Backs the screen where a user sets up a quick walk before creating its tasks: the title, the
 * location, whether tasks go to one user or are distributed to a role (optionally within a
 * department), and which notifications to request. On start it maps the login location, subscribes
 * to role updates for that location's level, and then on the main thread applies assignment
 * defaults and reads notification availability from the user's settings. Selector popups for
 * location, role, department and assignee report back through close callbacks, which keep role,
 * department and location consistent with each other. The photo, text and voice commands validate
 * the required fields and then open CreateQuickWalkViewModel, handing over this state with each
 * notification flag masked by the chosen assignment mode.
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
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Models.QuickWalks;
using ZennoVex.Providers.DeviceInfo;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Models.UserProfile;
using ZennoVex.Services.App.Services;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.Services.App.Subscriptions;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Styles;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Popups.Selectors;
using ZennoVex.ViewModels.Popups.Selectors.DataProvider;
using ZennoVex.ViewModels.Popups.Selectors.Models;
using ZennoVex.ViewModels.QuickWalks.Create;
using Xamarin.Forms;

namespace ZennoVex.ViewModels.QuickWalks.Begin
{
    /// <summary>
    /// Holds the pre-creation state of one quick walk. Two flags track the assignment mode, single
    /// user or distributed role, and the type-selection commands and SetupDefaultSettings always
    /// set them as opposites.
    /// </summary>
    public class BeginQuickWalkViewModel : CachingBaseViewModel
    {
        private ObservableCollection<UserVm> _assignedUserList = new ObservableCollection<UserVm>();
        /// <summary>
        /// The default title is the localized quick-walk prefix plus the current moment formatted
        /// through ToDateTimeFormat. It is computed once, when the view model is constructed, not
        /// each time the screen appears.
        /// </summary>
        private string _quickWalkTitle = $"{AppStrings.QuickWalkOn} {DateTime.Now.ToDateTimeFormat(DateTimeFormatType.DateTimeFormat)}";
        private RoleLevelVm _qtRole;
        private DistributionDepartmentVm _distributionDepartment;
        private UserVm _user;
        private LocationVm _quickWalkLocation;
        private bool _assignToUserChosen;
        private bool _isQTShouldBeAssignedToRole;
        /// <summary>
        /// These availability flags start as true, so every notification option counts as available
        /// until SetupNotifications replaces them from the user's settings. If those settings are
        /// null, they stay true.
        /// </summary>
        private bool _isQuickTaskNotifyMeWhenCompletedEnabled = true;
        private bool _isQuickTaskNotifyAssigneeEnabled = true;
        private bool _isNotifyOwnerOnDistibutionEnabled = true;
        private bool _isNotifyRecieverOnDistibutionEnabled = true;
        private bool _isNotifyOwnerIfOverdueEnabled = true;
        private bool _isAutoNudgeEnabled = true;
        private bool _isNotifyDropDownOptionVisible = true;
        /// <summary>
        /// These are the user's own notification choices. They start false and are only forwarded
        /// to the created task when they match the assignment mode.
        /// </summary>
        private bool _notifyRecieverOnTaskAssigned;
        private bool _notifyCreatorOnTaskCompleted;
        private bool _autoNudge;
        /// <summary>
        /// Starts at 2 to match the "2" held by _selectedCountOfNudgeDays. SaveNudgeDaysIntoModel
        /// copies the selected text into this value.
        /// </summary>
        public long _autoNudgeDays = 2;
        private bool _notifyOwnerIfOverdue;
        private bool _notifyOwnerOnDistribution;
        private bool _notifyReceiverOnDistribution;
        private bool _isNudgePickerShouldBeVisible;
        private string _selectedCountOfNudgeDays = "2";
        /// <summary>
        /// Filled with "1" through "14" only when SetupNotifications finds auto nudge enabled.
        /// Otherwise it stays empty.
        /// </summary>
        private ObservableList<string> _nudgeDays = new ObservableList<string>();
        /// <summary>
        /// The latest role list pushed by the role subscription. OnRolesChanged stores it here and
        /// uses it to pick a fallback role.
        /// </summary>
        private IList<RoleLevelVm> _roles;
        /// <summary>
        /// Handle of the current role subscription. It is kept so SubscribeOnRoles can unsubscribe
        /// it before subscribing for a new location.
        /// </summary>
        private IDataChangeListener _rolesListener;
        /// <summary>
        /// Name-sorted roles from the last SynchronizeRoles call, before any department filter is
        /// applied.
        /// </summary>
        private IList<Role> allRoles;

        public BeginQuickWalkViewModel()
        {
            this.BarTitle = AppStrings.BeginYourQuickWalk;
        }

        /// <summary>
        /// Each service property resolves from the Splat locator on every access. Nothing is cached
        /// in this class.
        /// </summary>
        private IUserService UserService => Locator.Current.GetService<IUserService>();

        private ILocationService LocationService => Locator.Current.GetService<ILocationService>();

        private IRoleService RoleService => Locator.Current.GetService<IRoleService>();

        private IDistributionDepartmentService DistributionDepartmentService =>
            Locator.Current.GetService<IDistributionDepartmentService>();

        private IUserProfileService UserProfileService => Locator.Current.GetService<IUserProfileService>();

        public Color ButtonsBackgroundColor => (Color) Application.Current.Resources[ColorStyle.BlueColor];

        /// <summary>
        /// True only when the organization's global quick-task setting is RoleLocation. A null
        /// profile, organization or settings object makes the comparison false.
        /// </summary>
        public bool IsAssignToRoleUsing =>
            UserProfileService.Profile?.Organization?.GlobalSettings?.QuickTaskAssignedTo ==
            QuickTaskAsignedToOptions.RoleLocation;

        /// <summary>
        /// The department picker shows only in role mode, for a role whose level allows
        /// departments, and when distribution departments are enabled in the user settings.
        /// </summary>
        public bool IsDepartmentVisible => QTRole?.Level != null && IsQTShouldBeAssignedToRole &&
                                           QTRole.Level.CanHaveDepartments &&
                                           UserProfileService.Settings.UserSettings.DistributionDepartmentsEnabled;

        public string RoleName => QTRole?.Name ?? string.Empty;
        
        /// <summary>
        /// Evaluated once, when the view model is constructed, from the device's speech-to-text
        /// support.
        /// </summary>
        public bool VoiceBtnEnabled { get; set; } = Locator.Current.GetService<IDeviceInfoProvider>().FeatureAvailable(Feature.SpeachToText);

        public RoleLevelVm QTRole
        {
            get => _qtRole;
            // Changing the role also refreshes RoleName and IsDepartmentVisible, because both are
            // computed from it.
            set
            {
                _qtRole = value;
                OnPropertyChanged(nameof(QTRole));
                OnPropertyChanged(nameof(RoleName));
                OnPropertyChanged(nameof(IsDepartmentVisible));

                // When the new role's level cannot hold departments, a previously chosen
                // department no longer applies, so the placeholder comes back. A null role, or one
                // with no level, leaves the department as it is.
                if (_qtRole?.Level != null && !_qtRole.Level.CanHaveDepartments)
                {
                    SetDefaultDepartment();
                }
            }
        }

        public string DistributionDepartmentName => DistributionDepartment?.Name ?? string.Empty;

        public DistributionDepartmentVm DistributionDepartment
        {
            get => _distributionDepartment;
            set
            {
                _distributionDepartment = value;
                OnPropertyChanged(nameof(DistributionDepartment));
                OnPropertyChanged(nameof(DistributionDepartmentName));
            }
        }

        public UserVm User
        {
            get => _user;
            set
            {
                _user = value;
                OnPropertyChanged(nameof(User));
            }
        }

        public ObservableCollection<UserVm> AssignedUserList
        {
            get => _assignedUserList;
            set
            {
                _assignedUserList = value;
                OnPropertyChanged(nameof(AssignedUserList));
            }
        }

        public string QuickWalkTitle
        {
            get => _quickWalkTitle;
            set
            {
                _quickWalkTitle = value;
                OnPropertyChanged(nameof(QuickWalkTitle));
            }
        }

        public string QuickWalkLocationName => QuickWalkLocation?.Name ?? string.Empty;

        public LocationVm QuickWalkLocation
        {
            get => _quickWalkLocation;
            set
            {
                _quickWalkLocation = value;
                OnPropertyChanged(nameof(QuickWalkLocation));
                OnPropertyChanged(nameof(QuickWalkLocationName));
            }
        }

        public List<LocationVm> Locations { get; set; }


        /// <summary>
        /// The Visible properties below depend on this flag, so every change recomputes them and
        /// raises their change notifications.
        /// </summary>
        public bool AssignToUserChosen
        {
            get => _assignToUserChosen;
            set
            {
                _assignToUserChosen = value;
                OnPropertyChanged(nameof(AssignToUserChosen));
                UpdateTitleNotificationVisibility();
            }
        }

        public bool IsQTShouldBeAssignedToRole
        {
            get => _isQTShouldBeAssignedToRole;
            // Raises IsDepartmentVisible too, since that property depends on role mode.
            set
            {
                _isQTShouldBeAssignedToRole = value;
                OnPropertyChanged(nameof(IsQTShouldBeAssignedToRole));
                OnPropertyChanged(nameof(IsDepartmentVisible));
            }
        }

        /// <summary>
        /// The toggle menu needs all four permissions. Missing any one of them hides it.
        /// </summary>
        public bool IsToggleMenuAvailable => PermissionService.HasUT810Permission() &&
                                             PermissionService.HasP811Permission() &&
                                             PermissionService.HasP813Permission() &&
                                             PermissionService.HasDistrOptionsChangePermission();

        /// <summary>
        /// Always reports data as available.
        /// </summary>
        public override bool IsDataAvailable => true;

        /// <summary>
        /// Each command getter builds a new LockedCommand on every read rather than keeping a
        /// single instance.
        /// </summary>
        public ICommand OpenPhotoTaskCreatorCommand => new LockedCommand(OpenPhotoTaskCreator);

        public ICommand OpenTextTaskCreatorCommand => new LockedCommand(OpenTextTaskCreator);

        public ICommand OpenVoiceTaskCreatorCommand => new LockedCommand(OpenVoiceTaskCreator);

        public ICommand SelectLocationCommand => new LockedCommand(SelectLocation);

        public ICommand SelectRoleCommand => new LockedCommand(SelectRole);

        public ICommand QuickTaskTypeSelectedCommand => new LockedCommand(QuickTaskTypeSelected);

        public ICommand DistrTaskTypeSelectedCommand => new LockedCommand(DistrTaskTypeSelected);

        public ICommand AssignedUserAddCommand =>
            new LockedCommand(AssignedUserOpenPopup);

        public ICommand NotifyMeWhenCompletedCommand => new LockedCommand(NotifyMeWhenCompleted);

        public ICommand SelectNotifyTaskOwnerCommand => new LockedCommand(SelectNotifyTaskOwner);

        public ICommand SelectNotifyAllReceiversOnDistributionCommand =>
            new LockedCommand(SelectNotifyAllReceiversOnDistribution);

        public ICommand SelectNotifyOwnerIfOverdueCommand => new LockedCommand(SelectNotifyOwnerIfOverdue);

        public ICommand SelectNotifyAutoNudgeCommand => new LockedCommand(SelectNotifyAutoNudge);

        public ICommand ChooseNudgeDaysCommand => new LockedCommand(ChooseNudgeDays);

        public ICommand OpenNudgePickerCommand => new LockedCommand(OpenNudgePicker);

        public ICommand SelectDistributionDepartmentCommand => new LockedCommand(SelectDistributionDepartment);

        public bool IsQuickTaskNotifyMeWhenCompletedEnabled
        {
            get => _isQuickTaskNotifyMeWhenCompletedEnabled;
            set
            {
                _isQuickTaskNotifyMeWhenCompletedEnabled = value;
                OnPropertyChanged(nameof(IsQuickTaskNotifyMeWhenCompletedEnabled));
            }
        }

        /// <summary>
        /// A user-mode option: it shows only when settings allow it and a single user is the
        /// assignee.
        /// </summary>
        public bool IsQuickTaskNotifyMeWhenCompletedVisible =>
            IsQuickTaskNotifyMeWhenCompletedEnabled && AssignToUserChosen;

        public bool IsQuickTaskNotifyAssigneeEnabled
        {
            get => _isQuickTaskNotifyAssigneeEnabled;
            set
            {
                _isQuickTaskNotifyAssigneeEnabled = value;
                OnPropertyChanged(nameof(IsQuickTaskNotifyAssigneeEnabled));
            }
        }

        public bool IsQuickTaskNotifyAssigneeVisible => IsQuickTaskNotifyAssigneeEnabled && AssignToUserChosen;

        public bool IsNotifyOwnerOnDistibutionEnabled
        {
            get => _isNotifyOwnerOnDistibutionEnabled;
            set
            {
                _isNotifyOwnerOnDistibutionEnabled = value;
                OnPropertyChanged(nameof(IsNotifyOwnerOnDistibutionEnabled));
            }
        }

        /// <summary>
        /// A distributed-mode option: it shows only when settings allow it and the task goes to a
        /// role rather than a user.
        /// </summary>
        public bool IsNotifyOwnerOnDistibutionVisible =>
            IsNotifyOwnerOnDistibutionEnabled && !AssignToUserChosen;

        public bool IsNotifyRecieverOnDistibutionEnabled
        {
            get => _isNotifyRecieverOnDistibutionEnabled;
            set
            {
                _isNotifyRecieverOnDistibutionEnabled = value;
                OnPropertyChanged(nameof(IsNotifyRecieverOnDistibutionEnabled));
            }
        }

        public bool IsNotifyRecieverOnDistibutionVisible => IsNotifyRecieverOnDistibutionEnabled && !AssignToUserChosen;

        public bool IsNotifyOwnerIfOverdueEnabled
        {
            get => _isNotifyOwnerIfOverdueEnabled;
            set
            {
                _isNotifyOwnerIfOverdueEnabled = value;
                OnPropertyChanged(nameof(IsNotifyOwnerIfOverdueEnabled));
            }
        }

        public bool IsNotifyOwnerIfOverdueVisible => IsNotifyOwnerIfOverdueEnabled && !AssignToUserChosen;

        public bool IsAutoNudgeEnabled
        {
            get => _isAutoNudgeEnabled;
            set
            {
                _isAutoNudgeEnabled = value;
                OnPropertyChanged(nameof(IsAutoNudgeEnabled));
            }
        }

        public bool IsAutoNudgeVisible => IsAutoNudgeEnabled && !AssignToUserChosen;

        /// <summary>
        /// Set only by UpdateTitleNotificationVisibility, which derives it from the options visible
        /// in the current mode.
        /// </summary>
        public bool IsNotifyDropDownOptionVisible
        {
            get => _isNotifyDropDownOptionVisible;
            set
            {
                _isNotifyDropDownOptionVisible = value;
                OnPropertyChanged(nameof(IsNotifyDropDownOptionVisible));
            }
        }

        public bool NotifyRecieverOnTaskAssigned
        {
            get => _notifyRecieverOnTaskAssigned;
            set
            {
                _notifyRecieverOnTaskAssigned = value;
                OnPropertyChanged(nameof(NotifyRecieverOnTaskAssigned));
            }
        }

        public bool NotifyCreatorOnTaskCompleted
        {
            get => _notifyCreatorOnTaskCompleted;
            set
            {
                _notifyCreatorOnTaskCompleted = value;
                OnPropertyChanged(nameof(NotifyCreatorOnTaskCompleted));
            }
        }

        public bool AutoNudge
        {
            get => _autoNudge;
            set
            {
                _autoNudge = value;
                OnPropertyChanged(nameof(AutoNudge));
            }
        }

        public long AutoNudgeDays
        {
            get => _autoNudgeDays;
            set
            {
                _autoNudgeDays = value;
                OnPropertyChanged(nameof(AutoNudgeDays));
            }
        }

        public bool NotifyOwnerIfOverdue
        {
            get => _notifyOwnerIfOverdue;
            set
            {
                _notifyOwnerIfOverdue = value;
                OnPropertyChanged(nameof(NotifyOwnerIfOverdue));
            }
        }

        public bool NotifyOwnerOnDistribution
        {
            get => _notifyOwnerOnDistribution;
            set
            {
                _notifyOwnerOnDistribution = value;
                OnPropertyChanged(nameof(NotifyOwnerOnDistribution));
            }
        }

        public bool NotifyReceiverOnDistribution
        {
            get => _notifyReceiverOnDistribution;
            set
            {
                _notifyReceiverOnDistribution = value;
                OnPropertyChanged(nameof(NotifyReceiverOnDistribution));
            }
        }

        public bool IsNudgePickerShouldBeVisible
        {
            get => _isNudgePickerShouldBeVisible;
            set
            {
                _isNudgePickerShouldBeVisible = value;
                OnPropertyChanged(nameof(IsNudgePickerShouldBeVisible));
            }
        }

        public string SelectedCountOfNudgeDays
        {
            get => _selectedCountOfNudgeDays;
            // The order matters: the change is raised first, then the text is copied into
            // AutoNudgeDays, and then the display text is refreshed, so listeners on AutoNudgeDays
            // see the new number.
            set
            {
                _selectedCountOfNudgeDays = value;
                OnPropertyChanged(nameof(SelectedCountOfNudgeDays));
                SaveNudgeDaysIntoModel();
                OnPropertyChanged(nameof(ChoosenCountOfNudgeDaysText));
            }
        }

        /// <summary>
        /// Uses the singular for counts of 1 or less. For example, "1" gives "1 day" and "5" gives
        /// "5 days".
        /// </summary>
        public string ChoosenCountOfNudgeDaysText => SelectedCountOfNudgeDays.ToInt() <= 1
            ? $"{SelectedCountOfNudgeDays.ToInt()} {AppStrings.day}"
            : $"{SelectedCountOfNudgeDays.ToInt()} {AppStrings.days}";

        public ObservableList<string> NudgeDays
        {
            get => _nudgeDays;
            set
            {
                _nudgeDays = value;
                OnPropertyChanged(nameof(NudgeDays));
            }
        }

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);
        }

        /// <summary>
        /// The location is set before SubscribeOnRoles because the subscription is keyed by that
        /// location's LevelId. The default and notification setup runs on the main thread because
        /// it changes bound properties.
        /// </summary>
        public override async Task OnStarted()
        {
            await base.OnStarted();
            QuickWalkLocation = Mapper.Map<Location, LocationVm>(UserProfileService.Profile?.LoginLocation);

            SubscribeOnRoles();
            Device.BeginInvokeOnMainThread(() =>
            {
                SetupDefaultSettings();
                SetupNotifications();
            });
        }

        /// <summary>
        /// Locations are synchronized first. SynchronizeRoles then refreshes allRoles for the
        /// current location's level and the current department.
        /// </summary>
        public override async Task LoadData()
        {
            await base.LoadData();
            await SynchronizeLocations().ConfigureAwait(false);
            await SynchronizeRoles();
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            // Shows the press-and-hold tip through ShowSingleAlertForUser, identified by its key
            // string, on the main thread because it opens a dialog.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await UserProfileService.ShowSingleAlertForUser("FIRSTLY_OPEN_QW_SCREEN",
                    AppStrings.WantToQuickAddTasksPressAndHoldButtonToEnterRT, AppStrings.QuickWalkTip);
            });
        }

        private void SetupDefaultSettings()
        {
            // A user who may receive quick tasks becomes their own default assignee. Otherwise a
            // placeholder named "-" with Id 0 is used, and IsRequiredFieldsAreNotEmpty rejects it
            // in user mode.
            if (PermissionService.HasQuickTaskReceiverPermissions())
            {
                var currentUser = Mapper.Map<User, UserVm>((User) UserProfileService.Profile);
                User = currentUser;
            }
            else
            {
                var currentUser = new UserVm {Name = "-", Id = 0};
                User = currentUser;
            }

            // The assignee list always holds exactly one entry, the current User.
            AssignedUserList.Clear();
            AssignedUserList.Add(User);

            // Role mode needs the profile service to ask for it, and a department manager
            // additionally needs distribution departments enabled. For example, a department
            // manager with departments disabled starts in user mode even when the profile asks for
            // role mode.
            IsQTShouldBeAssignedToRole = UserProfileService.IsQTShouldBeAssignedToRole() &&
                                         (!PermissionService.IsUserDepartmentManager() ||
                                          UserProfileService.Settings.UserSettings.DistributionDepartmentsEnabled);

            AssignToUserChosen = !IsQTShouldBeAssignedToRole;

            // Any earlier department is replaced by the placeholder for the new defaults.
            SetDefaultDepartment();
        }

        /// <summary>
        /// Installs a placeholder department with no Id. Its name is the "required" text when the
        /// user is a department manager or settings require a department, and the "optional" text
        /// otherwise. IsRequiredFieldsAreNotEmpty compares against that exact text, and
        /// SynchronizeRoles treats a missing Id as "no department filter".
        /// </summary>
        private async Task SetDefaultDepartment()
        {
            var hasRequiredDepartment = UserProfileService.Settings.UserSettings.RequireDistributedDepartment;
            if (!PermissionService.IsUserDepartmentManager() &&
                !hasRequiredDepartment)
            {
                DistributionDepartment = new DistributionDepartmentVm {Name = AppStrings.ChooseDepartmentOptional};
            }
            else
            {
                DistributionDepartment = new DistributionDepartmentVm
                    {Name = AppStrings.ChooseDepartmentRequired};
            }
        }

        private async Task<IList<RoleLevelVm>> SynchronizeRoles()
        {
            // Starts a sync, then fetches the distributed receiver roles for the location's level,
            // sorted by name. With no location, a null level id is passed.
            RoleService.SynchronizeAll();

            this.allRoles = (await this.RoleService.GetAllDistributedReceiverRoles(QuickWalkLocation?.LevelId.ToString())).OrderBy(x => x.Name).ToList();

            // With no department Id, every cached role is returned. Otherwise only roles whose Id
            // matches one of the department's role Ids as a string are kept; for example,
            // department roles 5 and 7 keep roles "5" and "7".
            return string.IsNullOrEmpty(this._distributionDepartment?.Id)
                ? Mapper.Map<IList<Role>, IList<RoleLevelVm>>(allRoles)
                : Mapper.Map<IList<Role>, IList<RoleLevelVm>>(allRoles.Where(x =>
                    _distributionDepartment.Roles.Any(r => r.Id.ToString() == x.Id)).ToList());
        }

        private void SubscribeOnRoles()
        {
            // Removing the old listener first means only one role subscription is active, the one
            // for the current location.
            if (_rolesListener != null)
            {
                Unsubscribe(RoleService, _rolesListener);
            }

            // The subscription is keyed by the location's level id, and OnRolesChanged receives
            // each mapped list.
            _rolesListener = SubscribeOnList<Role, RoleLevelVm>((ISynchronizationService) RoleService, OnRolesChanged,
                RoleService.DistributedTaskReceiverRolesByLevelId, false,
                new[] {QuickWalkLocation?.LevelId.ToNullableString()});
        }

        private void OnRolesChanged(IList<RoleLevelVm> roles)
        {
            this._roles = roles;
            // The current role is kept if the new list still holds its Id. Otherwise the first
            // role is chosen, or null for an empty list. For example, if role "3" was selected and
            // the new list lacks it, the first listed role replaces it.
            if (QTRole == null ||
                roles.All(x => x.Id != QTRole.Id)
            )
            {
                QTRole = _roles?.FirstOrDefault();
            }
        }

        private async Task OpenPhotoTaskCreator(object param)
        {
            // Ignores any parameter that is not a CreatingMode.
            if (param is CreatingMode mode)
            {
                var quickWalkTaskType = QuickWalkTaskType.Photo;
                // In Media mode the user is asked for a source. Cancelling with None creates
                // nothing, Gallery switches the type to Gallery, and any other answer keeps Photo.
                if (mode == CreatingMode.Media)
                {
                    var mediaMode = await MediaHelper.AskMediaMode();
                    if (mediaMode == MediaHelper.MediaMode.None)
                    {
                        return;
                    }

                    if (mediaMode == MediaHelper.MediaMode.Gallery)
                    {
                        quickWalkTaskType = QuickWalkTaskType.Gallery;
                    }
                }

                await CreateQuickWalkTask(quickWalkTaskType, mode);
            }
        }

        private async Task OpenTextTaskCreator(object param)
        {
            if (param is CreatingMode mode)
            {
                await CreateQuickWalkTask(QuickWalkTaskType.Text, mode);
            }
        }

        private async Task OpenVoiceTaskCreator(object param)
        {
            if (param is CreatingMode mode)
            {
                await CreateQuickWalkTask(QuickWalkTaskType.Voice, mode);
            }
        }

        private async Task CreateQuickWalkTask(QuickWalkTaskType createdTaskType, CreatingMode mode)
        {
            // Stops here after an alert if a required field is missing.
            if (!await IsRequiredFieldsAreNotEmpty())
            {
                return;
            }

            if (!IsQTShouldBeAssignedToRole)
            {
                // In user mode, the role held by the shared
                // CreateEditQuickWalkTaskStateManager.Instance is cleared.
                CreateEditQuickWalkTaskStateManager.Instance.QtRole = null;
            }

            // Captured before navigation so the initializer passes this view model's callback to
            // the new one.
            var updateCallBack = OnUpdateCallback;
            await NavigationService.OpenAsync<CreateQuickWalkViewModel>(null, initVm =>
            {
                // Set through the type name, so this value is shared by every
                // CreateQuickWalkViewModel rather than held per instance.
                CreateQuickWalkViewModel.CreatedTaskType = createdTaskType;
                initVm.CreateTaskMode = mode;
                initVm.QuickWalkTitle = QuickWalkTitle;
                initVm.QuickWalkLocation = QuickWalkLocation;
                // Only role mode forwards a role. In that case the department is mapped onto the
                // role as DepartmentInfoModelVm.
                initVm.QTRole = IsQTShouldBeAssignedToRole ? QTRole : null;
                if (initVm.QTRole != null)
                {
                    initVm.QTRole.Department =
                        IsQTShouldBeAssignedToRole ? Mapper.Map<DistributionDepartmentVm, DepartmentInfoModelVm>(DistributionDepartment) : null;
                }

                initVm.User = IsQTShouldBeAssignedToRole ? null : User;
                initVm.OnUpdateCallback = updateCallBack;
                // The notify-receiver and notify-creator flags are forwarded only in user mode.
                // The nudge, overdue and distribution flags are forwarded only in role mode.
                // AutoNudgeDays is passed unchanged in both modes.
                initVm.NotifyRecieverOnTaskAssigned = !IsQTShouldBeAssignedToRole && _notifyRecieverOnTaskAssigned;
                initVm.NotifyCreatorOnTaskCompleted = !IsQTShouldBeAssignedToRole && _notifyCreatorOnTaskCompleted;
                initVm.AutoNudge = IsQTShouldBeAssignedToRole && _autoNudge;
                initVm.AutoNudgeDays = AutoNudgeDays;
                initVm.NotifyOwnerIfOverdue = IsQTShouldBeAssignedToRole && _notifyOwnerIfOverdue;
                initVm.NotifyOwnerOnDistribution = IsQTShouldBeAssignedToRole && _notifyOwnerOnDistribution;
                initVm.NotifyReceiverOnDistribution = IsQTShouldBeAssignedToRole && _notifyReceiverOnDistribution;
            });
        }

        /// <summary>
        /// Checks run in order, and the first failure shows an error alert and returns false. Role
        /// mode needs a role, plus a real department when the picker is visible. User mode rejects
        /// the Id 0 placeholder. Both modes need a non-empty title.
        /// </summary>
        private async Task<bool> IsRequiredFieldsAreNotEmpty()
        {
            if (!AssignToUserChosen)
            {
                if (QTRole == null)
                {
                    await UserDialogs.Instance.AlertAsync(AppStrings.RoleIsRequiredToContinue, AppStrings.Error,
                       AppStrings.OK);
                    return false;
                }

                // The placeholder is recognised only by its display name matching the "required"
                // text.
                if (IsDepartmentVisible && DistributionDepartment.Name == AppStrings.ChooseDepartmentRequired)
                {
                    await UserDialogs.Instance.AlertAsync(AppStrings.DepartmentIsRequiredToContinue,
                       AppStrings.Error, AppStrings.OK);
                    return false;
                }
            }

            if (AssignToUserChosen && User.Id == 0)
            {
                await UserDialogs.Instance.AlertAsync(AppStrings.UserRequiredError, AppStrings.Error,
                   AppStrings.OK);
                return false;
            }

            if (string.IsNullOrEmpty(QuickWalkTitle))
            {
                await UserDialogs.Instance.AlertAsync(AppStrings.TitleIsRequiredToCreateQW, AppStrings.Error,
                   AppStrings.OK);
                return false;
            }

            return true;
        }

        private async Task AssignedUserOpenPopup()
        {
            // Opens a modal user selector whose data comes from SynchronizeUsers for the current
            // location. AddAssignee receives the close result and ignores anything that is not a
            // UserVm.
            await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(
                new SimpleLocalSearchDataProvider(async obj => await SynchronizeUsers()), initVm =>
                {
                    initVm.AllowOfflineExecution = true;
                    initVm.BarTitle = AppStrings.AssignToTitle;
                    initVm.AlwaysNotifyClose = true;
                    initVm.OnCloseCallback = AddAssignee;
                    initVm.EmptyListPlaceholder = AppStrings.NoUsersFound;
                    initVm.SubscribeSelector<User, UserVm>((ISynchronizationService) UserService, UserService.AssigneesByLocationId,
                        QuickWalkLocation.Id);
                });
        }

        private async Task SelectDistributionDepartment()
        {
            // Users who are not department managers get DistributionDepartmentVm.None handed to
            // the provider as an extra choice. OnDistributionDepartmentSelected turns that choice
            // back into the placeholder.
            await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(
                new SimpleLocalSearchDataProvider(async args => await SynchronizeDistributionDepartments(),
                    PermissionService.IsUserDepartmentManager() ? null : DistributionDepartmentVm.None),
                initVm =>
                {
                    initVm.AllowOfflineExecution = true;
                    initVm.BarTitle = AppStrings.ChooseDepartment;
                    initVm.OnCloseCallback = OnDistributionDepartmentSelected;
                    initVm.EmptyListPlaceholder = AppStrings.NoDepartments;
                });
        }

        private async Task<IList<UserVm>> SynchronizeUsers()
        {
            // Starts a user sync, then maps the managed assignees for the quick walk's location.
            // The null and -1 arguments are passed as shown.
            UserService.SynchronizeAll();
            return Mapper.Map<IList<User>, IList<UserVm>>(await UserService.GetAllManagedAssignees(
                QuickWalkLocation.Id, null, -1));
        }

        private async Task<IList<DistributionDepartmentVm>> SynchronizeDistributionDepartments()
        {
            // Department managers see every department. Other users see only departments linked to
            // the current location, and departments with null Locations are dropped.
            var departments = await DistributionDepartmentService.GetAll();
            if (!PermissionService.IsUserDepartmentManager())
            {
                departments = departments.Where(x => x.Locations != null && x.Locations.Any(l => l.Id == _quickWalkLocation.Id)).ToList();
            }

            return Mapper.Map<IList<DistributionDepartment>, IList<DistributionDepartmentVm>>(departments);
        }

        /// <summary>
        /// Declared async void so it can serve as the selector's close callback. Null results and
        /// results that are not departments are ignored.
        /// </summary>
        private async void OnDistributionDepartmentSelected(object item)
        {
            if (item == null)
            {
                return;
            }
            
            if (!(item is DistributionDepartmentVm department))
            {
                return;
            }
            
            // Choosing None brings back the default placeholder and returns early, so the role is
            // left as it was.
            if (department == DistributionDepartmentVm.None)
            {
                await SetDefaultDepartment();
                return;
            }
            else
            {
                DistributionDepartment = department;
            }

            // A department with no roles clears the role. A department that does not contain the
            // current role picks a new one. A department that already contains it leaves the role
            // as it is.
            if (!department.Roles.Any())
            {
                QTRole = null;
            } else if (department.Roles.All(x => x.Id != QTRole?.Id))
            {
                // Prefers the alphabetically first role at the location's level, and otherwise
                // takes the department's first role. For example, with roles A and C at level 2
                // and B at level 3, a level-2 location picks A.
                var role = department.Roles
                    .Where(x => x.LevelId == _quickWalkLocation.LevelId).OrderBy(x => x.Name).FirstOrDefault() ?? department.Roles.FirstOrDefault();
                
                // The full Role is loaded from RoleService, mapped, and applied through
                // OnRoleSelected, which then attaches the department to it.
                var source = await this.RoleService.Get(role.Id.ToString());
                var roleVm = Mapper.Map<Role, RoleLevelVm>(source);

                OnRoleSelected(roleVm);
            }

        }

        /// <summary>
        /// Replaces the single-entry assignee list and User with the chosen user. Null or
        /// non-UserVm input changes nothing.
        /// </summary>
        public void AddAssignee(object param)
        {
            if (param == null || !(param is UserVm item))
            {
                return;
            }

            AssignedUserList.Clear();
            AssignedUserList.Add(item);
            User = item;
        }

        private async Task SelectLocation()
        {
            // Lists all locations from SynchronizeLocations, and the chosen one arrives in
            // OnLocationSelected.
            await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(
                new SimpleLocalSearchDataProvider(SynchronizeLocations), initVm =>
                {
                    initVm.BarTitle = AppStrings.LocationTitle;
                    initVm.OnCloseCallback = OnLocationSelected;
                    initVm.EmptyListPlaceholder = AppStrings.NoDataFound;
                    initVm.SubscribeSelector<Location, LocationVm>(LocationService);
                });
        }

        /// <summary>
        /// The parameters are ignored. Every call synchronizes and maps the full location list.
        /// </summary>
        private async Task<IEnumerable<INameDataVm>> SynchronizeLocations(params object[] apiCallParams)
        {
            return Mapper.Map<IList<Location>, IList<LocationVm>>(await LocationService.SynchronizeAll());
        }

        private void OnLocationSelected(object param)
        {
            if (param is LocationVm locationVm)
            {
                // After a location change, roles are resubscribed for the new level, so
                // OnRolesChanged keeps or replaces the role. The department resets because
                // department choices depend on the location.
                QuickWalkLocation = locationVm;
                SubscribeOnRoles();
                SetDefaultDepartment();
            }
        }

        private async Task SelectRole()
        {
            // The role list comes from SynchronizeRoles, so it is filtered by the chosen
            // department whenever that department has an Id.
            await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(
                new SimpleLocalSearchDataProvider(async args => await SynchronizeRoles()), initVm =>
                {
                    initVm.BarTitle = AppStrings.ChooseRole;
                    initVm.OnCloseCallback = OnRoleSelected;
                    initVm.EmptyListPlaceholder = AppStrings.NoRoles;
                });
        }

        private void OnRoleSelected(object item)
        {
            if (item == null || !(item is RoleLevelVm role))
            {
                return;
            }

            // Assigning QTRole may already have reset the department to the placeholder through
            // the setter, and the check below then sees that placeholder.
            QTRole = role;
            // The department is attached to the role only when the department lists this role.
            // Otherwise the department is reset to the placeholder.
            if (_distributionDepartment.Roles != null &&
                _distributionDepartment.Roles.Any(x => x.Id == role.Id))
            {
                QTRole.Department = Mapper.Map<DistributionDepartmentVm, DepartmentInfoModelVm>(DistributionDepartment);
            }
            else
            {
                SetDefaultDepartment();
            }
        }

        private void QuickTaskTypeSelected()
        {
            // Switches to user mode. AssignToUserChosen is set last, and its setter refreshes
            // notification visibility.
            IsQTShouldBeAssignedToRole = false;
            AssignToUserChosen = true;
        }

        private void DistrTaskTypeSelected()
        {
            // Switches to role mode, with the same ordering as the user-mode switch.
            IsQTShouldBeAssignedToRole = true;
            AssignToUserChosen = false;
        }

        /// <summary>
        /// Each availability flag comes from the matching setting's IsEnable. A missing entry means
        /// true, except for auto nudge, which defaults to false. If the settings are null, the
        /// method returns early and the initial true values stay.
        /// </summary>
        private void SetupNotifications()
        {
            var notifications = UserProfileService.Settings.NotificationsSettings;
            if (notifications == null)
            {
                return;
            }

            IsQuickTaskNotifyMeWhenCompletedEnabled = notifications.FirstOrDefault(x =>
                x.NotificationType == NotificationType.QuickTaskCompleted)?.IsEnable ?? true;
            IsQuickTaskNotifyAssigneeEnabled = notifications.FirstOrDefault(x =>
                x.NotificationType == NotificationType.QuickTaskAssigned)?.IsEnable ?? true;
            // The two distributed-task entries share one NotificationType and differ only by
            // recipient type, Owner or Assignee.
            IsNotifyOwnerOnDistibutionEnabled = notifications.FirstOrDefault(x =>
                x.NotificationType == NotificationType.DistributedTaskDistributed &&
                x.NotificationRecipientType == NotificationRecipientType.Owner)?.IsEnable ?? true;
            IsNotifyRecieverOnDistibutionEnabled = notifications.FirstOrDefault(x =>
                x.NotificationType == NotificationType.DistributedTaskDistributed &&
                x.NotificationRecipientType == NotificationRecipientType.Assignee)?.IsEnable ?? true;
            IsNotifyOwnerIfOverdueEnabled = notifications.FirstOrDefault(x =>
                x.NotificationType == NotificationType.TaskIsOverdue)?.IsEnable ?? true;
            IsAutoNudgeEnabled = notifications.FirstOrDefault(x =>
                x.NotificationType == NotificationType.DistributedTaskNudge)?.IsEnable ?? false;
            if (IsAutoNudgeEnabled)
            {
                var nudgeDays = new List<string>();
                // Builds the picker choices "1" through "14".
                for (var i = 1; i <= 14; i++)
                {
                    nudgeDays.Add(i.ToString());
                }

                NudgeDays = new ObservableList<string>(nudgeDays);
            }

            // Needed because the Enabled setters do not raise the computed Visible properties.
            UpdateTitleNotificationVisibility();
        }

        /// <summary>
        /// The notify drop-down shows when any option of the current mode is visible. For example,
        /// in role mode with only auto nudge enabled, it still shows.
        /// </summary>
        private void UpdateTitleNotificationVisibility()
        {
            if (AssignToUserChosen)
            {
                IsNotifyDropDownOptionVisible = IsQuickTaskNotifyMeWhenCompletedVisible ||
                                                IsQuickTaskNotifyAssigneeVisible;
            }
            else
            {
                IsNotifyDropDownOptionVisible = IsNotifyOwnerOnDistibutionVisible ||
                                                IsNotifyRecieverOnDistibutionVisible ||
                                                IsNotifyOwnerIfOverdueVisible ||
                                                IsAutoNudgeVisible;
            }

            // The Visible properties are computed, so bindings refresh only through these explicit
            // notifications.
            OnPropertyChanged(nameof(IsQuickTaskNotifyMeWhenCompletedVisible));
            OnPropertyChanged(nameof(IsQuickTaskNotifyAssigneeVisible));
            OnPropertyChanged(nameof(IsNotifyOwnerOnDistibutionVisible));
            OnPropertyChanged(nameof(IsNotifyRecieverOnDistibutionVisible));
            OnPropertyChanged(nameof(IsNotifyOwnerIfOverdueVisible));
            OnPropertyChanged(nameof(IsAutoNudgeVisible));
        }

        private void NotifyMeWhenCompleted(object flag)
        {
            // Like the other notification commands, this one accepts only a boolean parameter and
            // ignores anything else.
            if (flag == null || !(flag is bool isEnable))
            {
                return;
            }

            NotifyCreatorOnTaskCompleted = isEnable;
        }

        private void SelectNotifyTaskOwner(object flag)
        {
            if (flag == null || !(flag is bool isEnable))
            {
                return;
            }

            NotifyOwnerOnDistribution = isEnable;
        }

        private void SelectNotifyAllReceiversOnDistribution(object flag)
        {
            if (flag == null || !(flag is bool isEnable))
            {
                return;
            }

            NotifyReceiverOnDistribution = isEnable;
        }

        private void SelectNotifyOwnerIfOverdue(object flag)
        {
            if (flag == null || !(flag is bool isEnable))
            {
                return;
            }

            NotifyOwnerIfOverdue = isEnable;
        }

        private void SelectNotifyAutoNudge(object flag)
        {
            if (flag == null || !(flag is bool isEnable))
            {
                return;
            }

            AutoNudge = isEnable;
            // Also copies the current selection into AutoNudgeDays, so enabling nudge uses the
            // number the picker shows.
            SaveNudgeDaysIntoModel();
        }

        private void SaveNudgeDaysIntoModel()
        {
            // Converts the picker text to a number; for example, "7" becomes 7.
            AutoNudgeDays = SelectedCountOfNudgeDays.ToLong();
        }

        private void ChooseNudgeDays()
        {
            // Only hides the picker. The chosen value has already been saved through the
            // SelectedCountOfNudgeDays setter.
            IsNudgePickerShouldBeVisible = false;
        }

        private void OpenNudgePicker()
        {
            IsNudgePickerShouldBeVisible = true;
        }
    }
}
