/*
 * Backs a detail screen for one distributed task. Initialize takes the DistributedTaskVm passed as
 * navigation data, keeps its id and subscribes to the task service with OnDistributedTaskChanged
 * as the callback. That handler merges each update into TaskDetail, rebuilds the display strings
 * in InitData, and subscribes to the task's requirements so the actual work effort follows them.
 * LoadData synchronizes the task by the stored id, so Initialize must run first. The assign
 * command opens a user selector modal whose close callback sends the chosen user to the service as
 * the new assignee.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using AutoMapper;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Models.Tasks.DistributedTasks;
using ZennoVex.Models.Tasks.Requirements;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Models.Tasks.Requirements;
using ZennoVex.Services.App.Models.UserProfile;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.Tasks;
using ZennoVex.Services.App.Services.Tasks.Requirements;
using ZennoVex.Services.App.Subscriptions;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Popups.Selectors;
using ZennoVex.ViewModels.Popups.Selectors.DataProvider;
using ZennoVex.ViewModels.Popups.Selectors.DataProvider.Distributed;

namespace ZennoVex.ViewModels.Tasks.DistributedTasks.DistributedTaskFullDetail
{
    /// <summary>
    /// Holds the task as TaskDetail plus preformatted strings and flags for the view, all filled
    /// from TaskDetail by InitData.
    /// </summary>
    public class DistributedTaskFullDetailViewModel : CachingBaseViewModel
    {
        /// <summary>
        /// Each service property asks the Splat locator on every read instead of keeping a
        /// reference.
        /// </summary>
        private IDistributedTaskService DistributedTaskService
        {
            get
            {
                return Locator.Current.GetService<IDistributedTaskService>();
            }
        }

        private IRequirementService RequirementService
        {
            get
            {
                return Locator.Current.GetService<IRequirementService>();
            }
        }

        private IAttachmentService AttachmentService
        {
            get
            {
                return Locator.Current.GetService<IAttachmentService>();
            }
        }

        private IUserService UserService
        {
            get
            {
                return Locator.Current.GetService<IUserService>();
            }
        }

        /// <summary>
        /// The setter also raises the two computed properties below so bindings refresh. It runs
        /// only on the first update, because later updates copy into the same instance.
        /// </summary>
        public DistributedTaskVm TaskDetail
        {
            get
            {
                return _taskDetail;
            }

            set
            {
                _taskDetail = value;
                OnPropertyChanged(nameof(TaskDetail));
                OnPropertyChanged(nameof(CreatedLocationLabel));
                OnPropertyChanged(nameof(IsDistributionDepartmentVisible));
            }
        }

        public string Department
        {
            get
            {
                return department;
            }

            set
            {
                department = value;
                OnPropertyChanged(nameof(Department));
            }
        }

        public string DistributionDepartment
        {
            get
            {
                return distributionDepartment;
            }

            set
            {
                distributionDepartment = value;
                OnPropertyChanged(nameof(DistributionDepartment));
            }
        }

        public bool IsAssignedVisible
        {
            get
            {
                return _isAssignedVisible;
            }

            set
            {
                _isAssignedVisible = value;
                OnPropertyChanged(nameof(IsAssignedVisible));
            }
        }

        /// <summary>
        /// Read from the user profile settings on each access; it has no backing field.
        /// </summary>
        public bool IsDistributionDepartmentVisible => UserProfileService.Settings.UserSettings.DistributionDepartmentsEnabled;

        public string DueDate
        {
            get
            {
                return dueDate;
            }

            set
            {
                dueDate = value;
                OnPropertyChanged(nameof(DueDate));
            }
        }

        public string StartDate
        {
            get
            {
                return startDate;
            }

            set
            {
                startDate = value;
                OnPropertyChanged(nameof(StartDate));
            }
        }

        public string DistributedDate
        {
            get
            {
                return distributedDate;
            }

            set
            {
                distributedDate = value;
                OnPropertyChanged(nameof(DistributedDate));
            }
        }

        public bool CompletedDateNeedToShow
        {
            get
            {
                return completedDateNeedToShow;
            }

            set
            {
                completedDateNeedToShow = value;
                OnPropertyChanged(nameof(CompletedDateNeedToShow));
            }
        }

        public string CompletedDate
        {
            get
            {
                return completedDate;
            }

            set
            {
                completedDate = value;
                OnPropertyChanged(nameof(CompletedDate));
                // A null or empty date hides the completed-date row, and any other value shows it.
                CompletedDateNeedToShow = !string.IsNullOrEmpty(value);
            }
        }

        public string CreatedLocation
        {
            get
            {
                return createdLocation;
            }

            set
            {
                createdLocation = value;
                OnPropertyChanged(nameof(CreatedLocation));
            }
        }

        /// <summary>
        /// Uses LOCATION only when the parent isn't a quick task (Parent null or IsQuickTask false
        /// both count) and the task has an assigned role. For example, a quick task with a role
        /// gets CREATED_AT_LOCATION.
        /// </summary>
        public string CreatedLocationLabel => TaskDetail?.Parent?.IsQuickTask != true && TaskDetail?.AssignedRole != null ? AppStrings.LOCATION : AppStrings.CREATED_AT_LOCATION;

        public bool IsViewedVisible
        {
            get
            {
                return _isViewedVisible;
            }

            set
            {
                _isViewedVisible = value;
                OnPropertyChanged(nameof(IsViewedVisible));
                // ViewedBy is computed from TaskDetail, so it is raised together with its
                // visibility flag.
                OnPropertyChanged(nameof(ViewedBy));
            }
        }

        /// <summary>
        /// Joins viewer names with a comma and a space, so viewers A and B give "A, B". With no
        /// viewers, or a null list, it gives an empty string.
        /// </summary>
        public string ViewedBy
        {
            get
            {
                if (TaskDetail?.Viewers?.Count > 0)
                {
                    return string.Join(", ", TaskDetail.Viewers.Select(x => x.Name).ToArray());
                }

                return string.Empty;
            }
        }

        public string EstimatedWorkEffort
        {
            get
            {
                return estimatedWorkEffort;
            }

            set
            {
                estimatedWorkEffort = value;
                OnPropertyChanged(nameof(EstimatedWorkEffort));
            }
        }

        public string ActualWorkEffort
        {
            get
            {
                return _actualWorkEffort;
            }

            set
            {
                _actualWorkEffort = value;
                OnPropertyChanged(nameof(ActualWorkEffort));
            }
        }

        public string Priority
        {
            get
            {
                return priority;
            }

            set
            {
                priority = value;
                OnPropertyChanged(nameof(Priority));
            }
        }

        public bool CanBeReassign
        {
            get
            {
                return _canBeReassign;
            }

            set
            {
                _canBeReassign = value;
                OnPropertyChanged(nameof(CanBeReassign));
            }
        }

        /// <summary>
        /// Raises no change notification and is read only in InitData. A change made after data
        /// arrives affects IsAssignedVisible only on the next task update.
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// A new LockedCommand is built on every read of this property.
        /// </summary>
        public ICommand AssignedEditCommand => new LockedCommand(AssignedEdit);

        public System.Action OnTaskUpdated;

        private DistributedTaskVm _taskDetail;
        private bool _isAssignedVisible;
        private string department = string.Empty;
        private string distributionDepartment = string.Empty;
        private string dueDate = string.Empty;
        private string startDate = string.Empty;
        private string distributedDate = string.Empty;
        private string completedDate = string.Empty;
        private string createdLocation = string.Empty;
        private string _actualWorkEffort;
        /// <summary>
        /// Same zero-effort fallback that InitData uses when the parent has no estimate.
        /// </summary>
        private string estimatedWorkEffort = DateTimeExtensions.ToWorkEffort(0);
        private string priority = string.Empty;
        private bool _canBeReassign = true;
        private bool completedDateNeedToShow;
        private bool _isViewedVisible;
        /// <summary>
        /// Set only in Initialize. If the navigation data isn't a DistributedTaskVm, it stays null
        /// and no task subscription is made.
        /// </summary>
        private string _taskId;

        public DistributedTaskFullDetailViewModel()
        {
        }

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);

            // Registers both services with the base class's API state listener.
            AddApiStateListenerToService(DistributedTaskService);
            AddApiStateListenerToService(AttachmentService);

            var distributedTaskVm = navigationData as DistributedTaskVm;
            if (distributedTaskVm != null)
            {
                _taskId = distributedTaskVm.Id;
                Subscribe<DistributedTask, DistributedTaskVm>(DistributedTaskService, OnDistributedTaskChanged, _taskId);
            }
        }
        /// <summary>
        /// Takes the first requirement of type ActualWorkEffort and converts its value to a
        /// nullable int. A null list, no such requirement, or a null conversion result all clear
        /// ActualWorkEffort to null.
        /// </summary>
        private void OnRequirementsChanged(IList<RequirementVm> requirements)
        {
            string actualWorkEffort;
            var val = requirements?.FirstOrDefault(x => x.RequirementType == TaskRequirementType.ActualWorkEffort)?.Value.ToNullableInt();
            if (val == null)
            {
                actualWorkEffort = null;
            }
            else
            {
                actualWorkEffort = val.Value.ToWorkEffort();
            }
            ActualWorkEffort = actualWorkEffort;
        }

        public override async Task LoadData()
        {
            await base.LoadData();
            // Nothing is read from this call. The screen's fields are set only in
            // OnDistributedTaskChanged.
            await DistributedTaskService.SynchronizeAsync(_taskId);
        }

        protected void OnDistributedTaskChanged(DistributedTaskVm taskItem)
        {
            if (taskItem == null)
            {
                return;
            }
            try
            {
                // The first update assigns the object. Later ones copy values into it, so anything
                // holding TaskDetail keeps the same instance.
                if (TaskDetail == null)
                {
                    TaskDetail = taskItem;
                }
                else
                {
                    TaskDetail.CopyPropertiesFrom(taskItem);
                }

                // InitData dereferences TaskDetail.Parent without a check. A null Parent throws
                // there and ends in the catch below.
                InitData();

                IsCachedDataAvailable = true;

                // Runs on every task update, after InitData, not only on the first one.
                SubscribeOnList<Requirement, RequirementVm>(RequirementService, OnRequirementsChanged, _taskId, RequirementService.RequirementsByTaskId);
            }
            catch (Exception)
            {
                // Any exception is swallowed after a console line. IsBusy is still cleared by the
                // finally block.
                Console.WriteLine("Error: DistributedTaskFullDetailsViewModel.LoadData");
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void InitData()
        {
            // Editing the assignee needs both a task state that allows it and a screen that isn't
            // read-only.
            IsAssignedVisible = IsAssigneeVisible() && !IsReadOnly;

            DueDate = TaskDetail.DueDateString;
            StartDate = TaskDetail.StartDate.ToDateTimeFormat(DateTimeFormatType.DateFormat);
            // The distribution date comes from the parent and includes the time. The start date
            // above is shown as a date only.
            DistributedDate = TaskDetail.Parent.DistributionDate.ToDateTimeFormat(DateTimeFormatType.DateTimeFormat);
            CompletedDate = TaskDetail.CompletedAt.ToDateTimeFormat(DateTimeFormatType.DateTimeFormat);
            // "-" is the placeholder for every missing value on this screen.
            Department = TaskDetail.Parent.CorporateDepartment?.Name ?? "-";

            // Department names are used only when the list is non-null, non-empty and has no null
            // entries. If the task has its own DistrDepartmentId, only the matching name is shown,
            // or null when none matches. Otherwise all names are joined, so departments X and Y
            // give "X, Y".
            if (TaskDetail.Parent.DistributionDepartments != null && TaskDetail.Parent.DistributionDepartments.Any() && TaskDetail.Parent.DistributionDepartments.All(x => x != null))
            {
                DistributionDepartment = !string.IsNullOrEmpty(TaskDetail.DistrDepartmentId) ? TaskDetail.Parent.DistributionDepartments.FirstOrDefault(x => x.Id == TaskDetail.DistrDepartmentId)?.Name : string.Join(", ", TaskDetail.Parent.DistributionDepartments.Select(x => x.Name));
            }
            else
            {
                DistributionDepartment = "-";
            }

            CreatedLocation = TaskDetail.Location?.Name ?? "-";
            // The estimate comes from the parent task, with zero effort when it is unset.
            EstimatedWorkEffort = TaskDetail.Parent.EstWorkEffort != null ? TaskDetail.Parent.EstWorkEffort.Value.ToWorkEffort() : DateTimeExtensions.ToWorkEffort(0);
            Priority = TaskDetail.Priority.ToDescriptionString();
            // Viewers are shown only when there is at least one and the task has an assigned role.
            IsViewedVisible = TaskDetail.Viewers?.Count > 0 && TaskDetail.AssignedRole != null;
        }

        private bool IsAssigneeVisible()
        {
            // Reassigning is blocked for Complete and ForceClosed tasks and for parents
            // distributed with the Individual scope.
            return TaskDetail.Status != DistributedTaskStatusVm.Complete &&
                   TaskDetail.Status != DistributedTaskStatusVm.ForceClosed &&
                   TaskDetail.Parent.DistributionScope != Models.Tasks.CorporateTasks.DistributionTypeVm.Individual;
        }

        private async Task AssignedEdit(object sender = null)
        {
            // The command is ignored whenever the assignee row is hidden.
            if (!IsAssignedVisible)
            {
                return;
            }

            // A task with an assigned role picks from the users supplied for its numeric id.
            // Otherwise a locally searched list bound to UserService.Assignees is used, and that
            // list is allowed to run offline.
            if (TaskDetail.AssignedRole != null)
            {
                var notificationsSettings = UserProfileService.Settings.NotificationsSettings;
                // The notify switch is on when the matching assignee notification entry is
                // enabled, or when no such entry exists (the default is true). It is off when the
                // notification settings are null.
                bool notifyUserSwitchEnabled = notificationsSettings != null && (notificationsSettings.FirstOrDefault(x => x.NotificationType == NotificationType.DistributedTaskDistributed && x.NotificationRecipientType == NotificationRecipientType.Assignee)?.IsEnable ?? true);
                await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(
                        new DistributedTaskUsersDataProvider(TaskDetail.Id.ToLong()),
                        initVm =>
                        {
                            initVm.AlwaysNotifyClose = true;
                            initVm.BarTitle = AppStrings.AssignToTitle;
                            initVm.OnCloseCallback = OnAssigning;
                            initVm.EmptyListPlaceholder = AppStrings.NoUsersFound;
                            initVm.HasNotifyUserSwitch = notifyUserSwitchEnabled;
                        }
                    );
            }
            else
            {
                // Both branches set OnAssigning as the close callback, so the assignee is changed
                // only through that method.
                await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(
                    new SimpleLocalSearchDataProvider(
                        async obj => await SynchronizeUsers()),
                        initVm =>
                        {
                            initVm.AllowOfflineExecution = true;
                            initVm.BarTitle = AppStrings.AssignToTitle;
                            initVm.AlwaysNotifyClose = true;
                            initVm.OnCloseCallback = OnAssigning;
                            initVm.EmptyListPlaceholder = AppStrings.NoUsersFound;
                            initVm.SubscribeSelector<User, UserVm>(UserService, UserService.Assignees);
                        }
                    );
            }
        }

        /// <summary>
        /// Acts only when the modal returns a UserVm; any other argument is ignored. The user is
        /// mapped to the service model, and its NeedToNotifyUser choice is passed along.
        /// </summary>
        private async void OnAssigning(object arg)
        {
            if (arg is UserVm userVm)
            {
               await DistributedTaskService.ChangeAssignee(TaskDetail.Id, Mapper.Map<UserVm, User>(userVm), userVm.NeedToNotifyUser);
            }
        }

        /// <summary>
        /// Feeds the local search provider with managed assignees mapped to view models.
        /// </summary>
        private async Task<IList<UserVm>> SynchronizeUsers()
        {
            UserService.SynchronizeAll();
            return Mapper.Map<IList<User>, IList<UserVm>>(await UserService.GetAllManagedAssignees());
        }
    }
}
