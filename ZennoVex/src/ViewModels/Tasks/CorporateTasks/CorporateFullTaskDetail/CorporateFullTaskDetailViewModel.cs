/*
 * Shows the details of one corporate task, found by the string id passed as navigation data.
 * Initialize subscribes to the corporate task service for that id. Each time a task arrives,
 * OnCorporateTaskLoaded stores it or merges it into TaskData, then rebuilds every bound display
 * string, using "-" or NA for missing values. LoadData asks the service to synchronize, and picks
 * the recurring call when IsRecurringTask is set. IsRecurringTask is only set through the TaskType
 * setter, so TaskType must be assigned before LoadData runs.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models;
using ZennoVex.Models.Tasks.CorporateTasks;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Services.Tasks;
using ZennoVex.Services.App.Subscriptions;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.ViewModels.BaseViewModels;
using Xamarin.Forms;

namespace ZennoVex.ViewModels.Tasks.CorporateTasks.CorporateFullTaskDetail
{
    public class CorporateFullTaskDetailViewModel : CachingBaseViewModel
    {
        #region --Variables--
        private string _internalComment = string.Empty;
        private string _dueDate = string.Empty;
        private string _startDate = string.Empty;
        private string _distributedDate = string.Empty;
        private string _createdDate = string.Empty;
        private string _responsibility = string.Empty;
        /// <summary>
        /// Placeholder avatar shown until a task with an owner arrives; SetOwnedBy goes back to the
        /// same file when the task has no owner.
        /// </summary>
        private ImageSource _ownedByImage = ImageSource.FromFile("no_account_photo.png");
        private string _ownedBy = string.Empty;
        private ImageSource _createdByImage = ImageSource.FromFile("no_account_photo.png");
        private string _createdBy = string.Empty;
        private string _createdLocation = string.Empty;
        private string _department = string.Empty;
        private string _distributionDepartment = string.Empty;
        private CorporateTaskVm _taskData;
        /// <summary>
        /// Set only in Initialize, when the navigation data is a non-blank string; otherwise it
        /// stays null and LoadData passes null to the service.
        /// </summary>
        private string _taskId;
        private string _estimatedWorkEffort = string.Empty;
        /// <summary>
        /// Unlike most text fields here this starts as null, and OnCorporateTaskLoaded sets it back
        /// to null when the average cannot be shown.
        /// </summary>
        private string _averageWorkEffort;
        private string _averageRating;
        private string _priority = string.Empty;
        private string _type = string.Empty;
        private TaskTypes _taskType;
        private string _distributedScopeLabel = string.Empty;
        private bool _isRecurringTask;
        private bool _isDueDateVisible;
        private string _distributionListName = string.Empty;
        #endregion

        #region --Services--
        private ICorporateTaskService CorporateTaskService => Locator.Current.GetService<ICorporateTaskService>();
        #endregion

        #region --Public Properties--

        public string InternalComment
        {
            get => _internalComment;
            set
            {
                _internalComment = value;
                OnPropertyChanged(nameof(InternalComment));
            }
        }

        public string DueDate
        {
            get => _dueDate;
            set
            {
                _dueDate = value;
                OnPropertyChanged(nameof(DueDate));
            }
        }

        public string StartDate
        {
            get => _startDate;
            set
            {
                _startDate = value;
                OnPropertyChanged(nameof(StartDate));
            }
        }

        public string DistributedDate
        {
            get => _distributedDate;
            set
            {
                _distributedDate = value;
                OnPropertyChanged(nameof(DistributedDate));
            }
        }

        public string CreatedDate
        {
            get => _createdDate;
            set
            {
                _createdDate = value;
                OnPropertyChanged(nameof(CreatedDate));
            }
        }

        public string Responsibility
        {
            get => _responsibility;
            set
            {
                _responsibility = value;
                OnPropertyChanged(nameof(Responsibility));
            }
        }

        public ImageSource OwnedByImage
        {
            get => _ownedByImage;
            set
            {
                _ownedByImage = value;
                OnPropertyChanged(nameof(OwnedByImage));
            }
        }

        public string OwnedBy
        {
            get => _ownedBy;
            set
            {
                _ownedBy = value;
                OnPropertyChanged(nameof(OwnedBy));
            }
        }

        public ImageSource CreatedByImage
        {
            get => _createdByImage;
            set
            {
                _createdByImage = value;
                OnPropertyChanged(nameof(CreatedByImage));
            }
        }

        public string CreatedBy
        {
            get => _createdBy;
            set
            {
                _createdBy = value;
                OnPropertyChanged(nameof(CreatedBy));
            }
        }

        public string CreatedLocation
        {
            get => _createdLocation;
            set
            {
                _createdLocation = value;
                OnPropertyChanged(nameof(CreatedLocation));
            }
        }

        public string Department
        {
            get => _department;
            set
            {
                _department = value;
                OnPropertyChanged(nameof(Department));
            }
        }

        public string DistributionDepartment
        {
            get => _distributionDepartment;
            set
            {
                _distributionDepartment = value;
                OnPropertyChanged(nameof(DistributionDepartment));
            }
        }

        /// <summary>
        /// Read from the user settings on every get; no change notification is raised for it.
        /// </summary>
        public bool IsDistributionDepartmentVisible => UserProfileService.Settings.UserSettings.DistributionDepartmentsEnabled;

        public string EstimatedWorkEffort
        {
            get => _estimatedWorkEffort;
            set
            {
                _estimatedWorkEffort = value;
                OnPropertyChanged(nameof(EstimatedWorkEffort));
            }
        }

        public string AverageWorkEffort
        {
            get => _averageWorkEffort;
            set
            {
                _averageWorkEffort = value;
                OnPropertyChanged(nameof(AverageWorkEffort));
            }
        }

        public string AverageRating
        {
            get => _averageRating;
            set
            {
                _averageRating = value;
                OnPropertyChanged(nameof(AverageRating));
            }
        }

        public string Priority
        {
            get => _priority;
            set
            {
                _priority = value;
                OnPropertyChanged(nameof(Priority));
            }
        }

        public string Type
        {
            get => _type;
            set
            {
                _type = value;
                OnPropertyChanged(nameof(Type));
            }
        }

        public string DistributedScopeLabel
        {
            get => _distributedScopeLabel;
            set
            {
                _distributedScopeLabel = value;
                OnPropertyChanged(nameof(DistributedScopeLabel));
            }
        }

        public string DistributionListName
        {
            get => _distributionListName;
            set
            {
                _distributionListName = value;
                OnPropertyChanged(nameof(DistributionListName));
            }
        }

        /// <summary>
        /// The setter raises no PropertyChanged, so views bound through TaskData are not told when
        /// it is replaced; the derived properties below carry the notifications instead.
        /// </summary>
        public CorporateTaskVm TaskData
        {
            get => _taskData;
            set
            {
                _taskData = value;
            }
        }

        /// <summary>
        /// SetTaskType runs before the notification, so IsRecurringTask already holds its new value
        /// when listeners see TaskType change.
        /// </summary>
        public TaskTypes TaskType
        {
            get => _taskType;
            set
            {
                _taskType = value;
                SetTaskType();
                OnPropertyChanged(nameof(TaskType));
            }
        }

        public bool IsRecurringTask
        {
            get => _isRecurringTask;
            set
            {
                _isRecurringTask = value;
                OnPropertyChanged(nameof(IsRecurringTask));
            }
        }
        public bool IsDueDateVisible
        {
            get => _isDueDateVisible;
            set
            {
                _isDueDateVisible = value;
                OnPropertyChanged(nameof(IsDueDateVisible));
            }
        }

        /// <summary>
        /// True only for two or more departments; a null task or list gives a null comparison,
        /// which is false. Because it is computed, OnCorporateTaskLoaded raises its change by hand.
        /// </summary>
        public bool IsDistributionDepartmentExpandable => TaskData?.DistributionDepartments?.Count > 1;
        #endregion

        #region --Constructor--

        #endregion

        #region --Overrides--

        /// <summary>
        /// A missing or blank id skips the subscription, so no task ever loads and _taskId stays
        /// null.
        /// </summary>
        public override void Initialize(object navigationData)
        {
            base.Initialize(navigationData);
            AddApiStateListenerToService(Locator.Current.GetService<ICorporateTaskService>());
            if (navigationData is string taskId && !string.IsNullOrWhiteSpace(taskId))
            {
                _taskId = taskId;
                Subscribe<CorporateTask, CorporateTaskVm>(CorporateTaskService, OnCorporateTaskLoaded, taskId);
            }
        }

        /// <summary>
        /// The base load runs first, then one synchronize call. Which call is used depends on
        /// IsRecurringTask at this moment.
        /// </summary>
        public override async Task LoadData()
        {
            await base.LoadData();
            if (IsRecurringTask)
                await CorporateTaskService.SynchronizeRecurringAsync(_taskId);
            else
                await CorporateTaskService.SynchronizeAsync(_taskId);
        }
        #endregion

        #region --Private Helpers--

        /// <summary>
        /// A null item is ignored. The first item becomes TaskData; later ones are copied into that
        /// same instance with CopyPropertiesFrom. Every display field is then rebuilt from
        /// TaskData.
        /// </summary>
        private void OnCorporateTaskLoaded(CorporateTaskVm taskItem)
        {

            if (taskItem == null)
            {
                return;
            }

            if (TaskData == null)
            {
                TaskData = taskItem;
            }
            else
            {
                TaskData.CopyPropertiesFrom(taskItem);
            }

            DueDate = TaskData.DueDateString;
            // The due date is shown only when the task has both a due date and an assigned role.
            IsDueDateVisible = TaskData.DueDate != null && TaskData.AssignedRole != null;
            StartDate = TaskData.StartDate.ToDateTimeFormat(DateTimeFormatType.DateFormat);
            DistributedDate = TaskData.DistributionDate.ToDateTimeFormat(DateTimeFormatType.DateTimeFormat);
            // When formatting gives null or empty, the NA text is shown instead of a blank.
            if (string.IsNullOrEmpty(DistributedDate))
                DistributedDate = AppStrings.NA;
            CreatedDate = TaskData.CreatedAt.ToDateTimeFormat(DateTimeFormatType.DateTimeFormat);

            Responsibility = TaskData.AssignedRole?.Name ?? string.Empty;
            //Owner
            SetOwnedBy();

            //Distributed By
            SetCreatedBy();
            CreatedLocation = TaskData.Location?.Name ?? "-";

            // Any scope other than Location is labelled Individual.
            DistributedScopeLabel = TaskData.DistributionScope == DistributionTypeVm.Location ? AppStrings.Location : AppStrings.Individual;

            Department = TaskData.CorporateDepartment?.Name ?? "-";
            // A null or empty list gives "-". A single null entry also turns the whole field into
            // "-", with no partial list. For example, departments A and B give "A, B".
            if (TaskData.DistributionDepartments != null && TaskData.DistributionDepartments.Any())
            {
                if (TaskData.DistributionDepartments.All(x => x != null))
                    DistributionDepartment = string.Join(", ", TaskData.DistributionDepartments.Select(x => x.Name));
                else
                    DistributionDepartment = "-";
            }
            else
                DistributionDepartment = "-";
            // A missing estimate is shown as "-".
            EstimatedWorkEffort = TaskData.EstWorkEffort != null ? TaskData.EstWorkEffort.Value.ToWorkEffort() : "-";

            // Null unless Requirements and AverageData are both present and some requirement is
            // ActualWorkEffort. The (int) cast drops any fraction before formatting, and the
            // number of submissions follows in brackets.
            AverageWorkEffort = TaskData.Requirements == null || TaskData.AverageData == null ? null : !TaskData.Requirements.Any(x => x.RequirementType == Models.Tasks.Requirements.TaskRequirementType.ActualWorkEffort) ? null : $"{((int)TaskData.AverageData.AverageActualWorkEffort).ToWorkEffort()} ({TaskData.AverageData.ActualWorkEffortSubmissions} {AppStrings.entries})";
            // Same rule, but it needs a QualityRating requirement. "0.##" keeps at most two
            // decimals, so 4.567 shows as "4.57" and 4 as "4".
            AverageRating = TaskData.Requirements == null || TaskData.AverageData == null ? null : !TaskData.Requirements.Any(x => x.RequirementType == Models.Tasks.Requirements.TaskRequirementType.QualityRating) ? null : $"{TaskData.AverageData.AverageQualityRating:0.##} ({TaskData.AverageData.QualityRatingSubmissions} {AppStrings.entries})";

            Priority = TaskData.Priority.ToMultilingualString();

            Type = TaskData.Type?.Name ?? "-";
            // Stays false unless the task has an assigned role with a non-empty name; only then
            // are the checks below made.
            bool isInternalCommentVisible = false;

            if (!string.IsNullOrEmpty(Responsibility))
            {
                // The ^ binds tighter than ||, and == tighter than ^. The comment is therefore
                // visible when the current user created the task, holds role id "-1", or passes
                // the XOR. With no InternalCommentRoles, the XOR is true because the intersection
                // is empty. With roles listed, it is true only if the user holds one of them. Ids
                // are compared as strings.
                isInternalCommentVisible = TaskData.Creator.Id.ToString() == UserProfileService.Profile.Id
                    || UserProfileService.Profile.RolesIds.Contains("-1")
                    || (TaskData.InternalCommentRoles?.Count ?? 0) == 0 ^ UserProfileService.Profile.RolesIds.Intersect(TaskData.InternalCommentRoles?.Select(x => x.ToString()).ToList() ?? Enumerable.Empty<string>()).ToList().Count > 0;
            }

            // When the comment is not visible, InternalComment is not cleared and keeps whatever
            // value it had before.
            if (isInternalCommentVisible)
            {
                InternalComment = TaskData.InternalComment;
            }
            DistributionListName = TaskData.DistributionListName;
            // Set only after a non-null task has been applied.
            IsCachedDataAvailable = true;
            OnPropertyChanged(nameof(IsDistributionDepartmentExpandable));
        }

        /// <summary>
        /// With no creator, both name and avatar fall back to the placeholder values. A creator
        /// with a null name shows "-" but keeps its own icon.
        /// </summary>
        private void SetCreatedBy()
        {
            if (TaskData.Creator != null)
            {
                CreatedBy = TaskData.Creator.Name ?? "-";
                CreatedByImage = TaskData.Creator.Icon;
            }
            else
            {
                CreatedByImage = ImageSource.FromFile("no_account_photo.png");
                CreatedBy = "-";
            }
        }

        private void SetOwnedBy()
        {
            if (TaskData.Owner != null)
            {
                OwnedBy = TaskData.Owner.Name ?? "-";
                OwnedByImage = TaskData.Owner.Icon;
            }
            else
            {
                OwnedByImage = ImageSource.FromFile("no_account_photo.png");
                OwnedBy = "-";
            }
        }

        /// <summary>
        /// Both case branches are empty, so the only effect is IsRecurringTask, which is true only
        /// for RecurringTask.
        /// </summary>
        private void SetTaskType()
        {
            switch (TaskType)
            {
                case TaskTypes.StoreVisitTask:
                    {
                        break;
                    }
                case TaskTypes.CommunicationsTask:
                    {
                        break;
                    }
            }
            IsRecurringTask = TaskType == TaskTypes.RecurringTask;
        }
        #endregion

        #region --Commands--       
        #endregion
    }
}
