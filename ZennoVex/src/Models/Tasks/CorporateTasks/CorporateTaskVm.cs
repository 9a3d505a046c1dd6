/*
 * Holds the bindable state of a corporate task for Xamarin.Forms views. Each setter stores its
 * backing field and raises a change notification. Several setters also notify computed display
 * properties that read them: DistributionScope notifies IsDistributionToLocation, and
 * WorkflowPercentCompleted notifies WorkflowProcessingPercent. The constructor seeds defaults:
 * Draft status, a single "All" distribution location and a "None" support group. Workflow flags
 * and the process name feed the progress, description and distribution texts shown while a
 * workflow runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json;
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using ZennoVex.Models.Tasks.Requirements;
using ZennoVex.Models.Tasks.Subtasks;
using ZennoVex.Resources;
using ZennoVex.Services.Api.Models.Tasks;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tasks;
using Xamarin.Forms;

namespace ZennoVex.Models.Tasks.CorporateTasks
{
    public class CorporateTaskVm : TaskVm<CorporateTaskStatusVm>
    {
        private double? _percentComplete;
        private ObservableCollection<RequirementVm> _requirements = new ObservableCollection<RequirementVm>();
        private string _internalComment;
        private DateTime? _createdAt;
        private DateTime? _completionDate;
        private DateTime? _distributionDate;
        private TaskCategoryVm _type;
        private CorporateDepartmentVm _corporateDepartment;
        private DistributionTypeVm _distributionScope;
        private int? _estWorkEffort;
        private LevelVm _level;
        private UserVm _owner;
        private LocationVm _location;
        /// <summary>
        /// Left null by the field declaration; the constructor fills it with the "All" entry.
        /// </summary>
        private ObservableCollection<LocationVm> _distributionLocations;
        private ObservableCollection<SubtaskVm> _subTasks = new ObservableCollection<SubtaskVm>();
        private string _parentQuickWalkId;
        private string _parentStoreVisitId;
        private bool _requireSequentialCompletionOfSubtasks;
        private bool _allowCompleteBeforeStartDate;
        private bool _isDistributed;
        private bool _isQuickTask;
        private bool _isRecurringTask;
        private bool _helpTicketIntegration;
        private SupportGroupVm _supportGroup;
        private bool _isWorkflowProcessing;
        private bool _isWorkflowProcessFailed;
        private bool _isWorkflowProcessCompleted;
        private double _workflowPercentCompleted;
        /// <summary>
        /// Backing value for WorkflowProcessName, which maps it to a description text.
        /// </summary>
        public WorkflowProcessNames _workflowProcessName;

        /// <summary>
        /// Each instance starts with a fresh GUID string. The property is settable, so a value
        /// assigned later (for example by deserialization) replaces it.
        /// </summary>
        public string UniqueGuid { get; set; } = Guid.NewGuid().ToString();

        public RecurringSettingsVm RecurringSettings { get; set; } = new RecurringSettingsVm();

        /// <summary>
        /// The order below matters: the distribution locations and support group are assigned
        /// through their setters, so those properties hold usable values before any view binds.
        /// </summary>
        public CorporateTaskVm() : base()
        {
            Status = CorporateTaskStatusVm.Draft;
            // Starts with one "All" entry, so LocationsText shows that name rather than an empty
            // string on a new task.
            DistributionLocations = new ObservableCollection<LocationVm> { new LocationVm { Name = AppStrings.All } };
            // StartDateString, and the DueDateString used by the views, are computed from
            // StartDate, DueDate and DueTime. These calls pass each source property to
            // RedeliverPropertyChanges together with the string property that reads it.
            this.RedeliverPropertyChanges(nameof(StartDateString), new[] { nameof(StartDate) });
            this.RedeliverPropertyChanges(nameof(DueDateString), new[] { nameof(DueDate) });
            this.RedeliverPropertyChanges(nameof(DueDateString), new[] { nameof(DueTime) });
            // Placeholder group with a null Id and black colour, shown as "None" until a real
            // group is chosen.
            SupportGroup = new SupportGroupVm { Id = null, Name = AppStrings.None, Color = "#000000" };
        }

        public double? PercentComplete
        {
            get { return _percentComplete; }
            set
            {
                _percentComplete = value;
                OnPropertyChanged("PercentComplete");
            }
        }

        public string InternalComment
        {
            get { return _internalComment; }
            set
            {
                _internalComment = value;
                OnPropertyChanged(nameof(InternalComment));
            }
        }

        public List<long> InternalCommentRoles { get; set; }

        public DateTime? CreatedAt
        {
            get { return _createdAt; }
            set
            {
                _createdAt = value;
                OnPropertyChanged("CreatedAt");
            }
        }

        public DateTime? CompletionDate
        {
            get { return _completionDate; }
            set
            {
                _completionDate = value;
                OnPropertyChanged(nameof(CompletionDate));
            }
        }


        public DateTime? DistributionDate
        {
            get { return _distributionDate; }
            set
            {
                _distributionDate = value;
                OnPropertyChanged(nameof(DistributionDate));
            }
        }

        public TaskCategoryVm Type
        {
            get { return _type; }
            set
            {
                _type = value;
                OnPropertyChanged(nameof(Type));
            }
        }

        public CorporateDepartmentVm CorporateDepartment
        {
            get { return _corporateDepartment; }
            set
            {
                _corporateDepartment = value;
                OnPropertyChanged(nameof(CorporateDepartment));
            }
        }

        /// <summary>
        /// Changing the scope also notifies IsDistributionToLocation, because that flag is derived
        /// from this value.
        /// </summary>
        public DistributionTypeVm DistributionScope
        {
            get => _distributionScope;
            set
            {
                _distributionScope = value;
                OnPropertyChanged(nameof(DistributionScope));
                OnPropertyChanged(nameof(IsDistributionToLocation));
            }
        }

        public int? EstWorkEffort
        {
            get { return _estWorkEffort; }
            set
            {
                _estWorkEffort = value;
                OnPropertyChanged(nameof(EstWorkEffort));
            }
        }

        public ObservableCollection<RequirementVm> Requirements
        {
            get { return _requirements; }
            set
            {
                _requirements = value;
                OnPropertyChanged(nameof(Requirements));
            }
        }

        public LevelVm Level
        {
            get { return _level; }
            set
            {
                _level = value;
                OnPropertyChanged(nameof(Level));
            }
        }

        public UserVm Owner
        {
            get { return _owner; }
            set
            {
                _owner = value;
                OnPropertyChanged(nameof(Owner));
            }
        }

        [Obsolete("This field is deprecated. DistributedLocation is used instead")]
        public LocationVm Location
        {
            get { return _location; }
            set
            {
                _location = value;
                OnPropertyChanged(nameof(Location));
            }
        }

        /// <summary>
        /// Each newly built object should contain LocationVm with Name == "All" by default
        /// </summary>
        public ObservableCollection<LocationVm> DistributionLocations
        {
            get { return _distributionLocations; }
            set
            {
                _distributionLocations = value;
                OnPropertyChanged(nameof(DistributionLocations));
                OnPropertyChanged(nameof(LocationsText));
            }
        }

        /// <summary>
        /// Serialized under the key "taskstatistic" and left out of the JSON when null.
        /// </summary>
        [JsonProperty("taskstatistic", NullValueHandling = NullValueHandling.Ignore)]
        public CorporateTaskStatistic TaskStatistic { get; set; }

        /// <summary>
        /// Joins the location names with ", ". For example, locations A and B give "A, B". A null
        /// or empty collection yields an empty string.
        /// </summary>
        public string LocationsText
        {
            get { return DistributionLocations?.Count > 0 ? string.Join(", ", DistributionLocations.Select(x => x.Name).ToArray()) : string.Empty; }
        }

        public ObservableCollection<SubtaskVm> SubTasks
        {
            get => _subTasks;
            set
            {
                _subTasks = value;
                OnPropertyChanged(nameof(SubTasks));
            }
        }

        /// <summary>
        /// True when ParentQuickWalkId holds any non-empty text; null and "" both count as not a
        /// quick-walk task.
        /// </summary>
        public bool IsQuickWalkTask => !string.IsNullOrEmpty(ParentQuickWalkId);

        public string ParentQuickWalkId
        {
            get { return _parentQuickWalkId; }
            set
            {
                _parentQuickWalkId = value;
                OnPropertyChanged(nameof(ParentQuickWalkId));
            }
        }

        /// <summary>
        /// True when ParentStoreVisitId holds any non-empty text; null and "" both give false.
        /// </summary>
        public bool IsStoreVisitTask => !string.IsNullOrEmpty(ParentStoreVisitId);

        public string ParentStoreVisitId
        {
            get { return _parentStoreVisitId; }
            set
            {
                _parentStoreVisitId = value;
                OnPropertyChanged(nameof(ParentStoreVisitId));
            }
        }

        public bool RequireSequentialCompletionOfSubtasks
        {
            get { return _requireSequentialCompletionOfSubtasks; }
            set
            {
                _requireSequentialCompletionOfSubtasks = value;
                OnPropertyChanged(nameof(RequireSequentialCompletionOfSubtasks));
            }
        }

        public bool AllowCompleteBeforeStartDate
        {
            get { return _allowCompleteBeforeStartDate; }
            set
            {
                _allowCompleteBeforeStartDate = value;
                OnPropertyChanged(nameof(AllowCompleteBeforeStartDate));
            }
        }

        public bool IsDistributed
        {
            get => _isDistributed;
            set
            {
                _isDistributed = value;
                OnPropertyChanged(nameof(IsDistributed));
            }
        }

        /// <summary>
        /// When the workflow has failed this returns the error text instead. Otherwise it returns
        /// the DistributedTo string followed by the lowercased scope label.
        /// </summary>
        public string DistributedTo =>
            IsWorkflowProcessFailed ? WorkflowErrorMessage : $"{AppStrings.DistributedTo} {DistributedScopeLabel.ToLower()}";

        public bool IsQuickTask
        {
            get => _isQuickTask;
            set
            {
                _isQuickTask = value;
                OnPropertyChanged(nameof(IsQuickTask));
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

        /// <summary>
        /// A task counts as a role task whenever AssignedRole is non-null, whatever AssignedUsers
        /// holds.
        /// </summary>
        public bool IsRoleTask => AssignedRole != null;

        private ObservableCollection<UserVm> _assignedUsers = new ObservableCollection<UserVm>();
        public ObservableCollection<UserVm> AssignedUsers
        {
            get => _assignedUsers;
            set
            {
                _assignedUsers = value;
                OnPropertyChanged(nameof(AssignedUsers));
            }
        }

        private ObservableCollection<DistributionDepartmentVm> _distributionDepartments = new ObservableCollection<DistributionDepartmentVm>();
        public ObservableCollection<DistributionDepartmentVm> DistributionDepartments
        {
            get => _distributionDepartments;
            set
            {
                _distributionDepartments = value;
                OnPropertyChanged(nameof(DistributionDepartments));
            }
        }

        /// <summary>
        /// Exposes the multi-user list as a single user: the getter returns the first entry, or
        /// null when the list is empty.
        /// </summary>
        public override UserVm AssignedUser
        {
            get => AssignedUsers.FirstOrDefault();
            set
            {
                // Clears first, so assigning through this property discards every other assigned
                // user. Assigning null leaves a one-element list holding null.
                AssignedUsers.Clear();
                AssignedUsers.Add(value);
                OnPropertyChanged(nameof(AssignedUser));
            }
        }

        private ObservableCollection<UserNotificationVm> _notifications = new ObservableCollection<UserNotificationVm>();
        public ObservableCollection<UserNotificationVm> Notifications
        {
            get => _notifications;
            set
            {
                _notifications = value;
                OnPropertyChanged(nameof(Notifications));
            }
        }

        public long? RecurringTaskId { get; set; }
        
        public string QuestionId { get; set; }

        public string QuestionName { get; set; }

        public string SectionId { get; set; }

        public string SectionName { get; set; }

        public string ParentStoreVisitName { get; set; }

        public string QuickWalkName { get; set; }

        public string DistributionListName { get; set; }

        public string PrimaryLanguageId { get; set; }

        /// <summary>
        /// Only the Location scope gets the Location label; every other scope value, including the
        /// default, shows Individual.
        /// </summary>
        public string DistributedScopeLabel => DistributionScope == DistributionTypeVm.Location ? AppStrings.Location : AppStrings.Individual;

        public string StartDateString => StartDate.ToDateTimeFormatOrNoDate(DateTimeFormatType.DateFormat);

        public bool IsDistributionToLocation => DistributionScope == DistributionTypeVm.Location;

        public AveragePreDistributedTaskData AverageData { get; set; }

        /// <summary>
        /// Setting the flag, to either true or false, also guarantees SupportGroup is non-null.
        /// </summary>
        public bool HelpTicketIntegration
        {
            get => _helpTicketIntegration;
            set
            {
                _helpTicketIntegration = value;
                // A null group is replaced with the same "None" placeholder the constructor uses.
                // An existing group is reassigned to itself, which still raises a SupportGroup
                // change.
                SupportGroupVm supportGroupVm = SupportGroup ?? new SupportGroupVm { Id = null, Name = AppStrings.None, Color = "#000000" };
                SupportGroup = supportGroupVm;
                OnPropertyChanged(nameof(HelpTicketIntegration));
            }
        }

        public SupportGroupVm SupportGroup
        {
            get => _supportGroup;
            set { _supportGroup = value; OnPropertyChanged(nameof(SupportGroup)); }
        }

        public long? SupportGroupId { get; set; }

        public string ParentQuickWalkName { get; set; }

        /// <summary>
        /// Also notifies WorkflowProcessingDescription so the description refreshes when processing
        /// starts or stops.
        /// </summary>
        public bool IsWorkflowProcessing
        {
            get => _isWorkflowProcessing;
            set
            {
                _isWorkflowProcessing = value;
                OnPropertyChanged(nameof(IsWorkflowProcessing));
                OnPropertyChanged(nameof(WorkflowProcessingDescription));
            }
        }

        /// <summary>
        /// DistributedTo switches between the error message and the scope text based on this flag,
        /// so its change is raised here as well.
        /// </summary>
        public bool IsWorkflowProcessFailed
        {
            get => _isWorkflowProcessFailed;
            set
            {
                _isWorkflowProcessFailed = value;
                OnPropertyChanged(nameof(IsWorkflowProcessFailed));
                OnPropertyChanged(nameof(DistributedTo));
            }
        }

        public bool IsWorkflowProcessCompleted
        {
            get => _isWorkflowProcessCompleted;
            set
            {
                _isWorkflowProcessCompleted = value;
                OnPropertyChanged(nameof(IsWorkflowProcessCompleted));
            }
        }

        /// <summary>
        /// Notifies WorkflowProcessingPercent, which formats this number.
        /// </summary>
        public double WorkflowPercentCompleted
        {
            get => _workflowPercentCompleted;
            set
            {
                _workflowPercentCompleted = value;
                OnPropertyChanged(nameof(WorkflowPercentCompleted));
                OnPropertyChanged(nameof(WorkflowProcessingPercent));
            }
        }

        /// <summary>
        /// Builds "Progress N%" from WorkflowPercentCompleted.
        /// </summary>
        public string WorkflowProcessingPercent
        {
            get
            {
                string percentMessage = "0%";
                // Exact 100.0 prints without a decimal. Any other positive value uses one decimal
                // place, so 12.5 gives "12.5%" and 99.96 gives "100.0%". Zero or a negative value
                // falls through to "0%".
                if (WorkflowPercentCompleted == 100.0)
                {
                    percentMessage = "100%";
                }
                else if (WorkflowPercentCompleted > 0.0)
                {
                    // N1 formatting follows the current culture, so the decimal and group
                    // separators can vary.
                    percentMessage = $"{WorkflowPercentCompleted:N1}%";
                }

                return $"{AppStrings.Progress} {percentMessage}";
            }
        }
        /// <summary>
        /// The setter raises only WorkflowProcessingDescription, the text derived from this value.
        /// </summary>
        public WorkflowProcessNames WorkflowProcessName
        {
            get => _workflowProcessName;
            set
            {
                _workflowProcessName = value;
                OnPropertyChanged(nameof(WorkflowProcessingDescription));
            }

        }

        /// <summary>
        /// Maps the running workflow to a status text. Any process name not listed here yields an
        /// empty string.
        /// </summary>
        public string WorkflowProcessingDescription
        {
            get
            {
                switch (WorkflowProcessName)
                {
                    case WorkflowProcessNames.TaskDistributionWorkflow:
                        return AppStrings.CorporateTaskWorkflowDistribution;
                    case WorkflowProcessNames.TaskEditWorkflow:
                        return AppStrings.CorporateTaskWorkflowEditing;
                    case WorkflowProcessNames.TaskRecallWorkflow:
                        return AppStrings.CorporateTaskWorkflowRecall;
                    // Force-close shows the same text as recall.
                    case WorkflowProcessNames.TaskForceCloseWorkflow:
                        return AppStrings.CorporateTaskWorkflowRecall;
                    case WorkflowProcessNames.TaskReopenWorkflow:
                        return AppStrings.CorporateTaskWorkflowReopen;
                    case WorkflowProcessNames.TaskDeleteWorkflow:
                        return AppStrings.CorporateTaskWorkflowDeletion;
                    default:
                        return string.Empty;
                }
            }
        }

        public string WorkflowErrorMessage => AppStrings.DistributionErrorMessage;

        public LocationDistribution DistributeToSomeLocations { get; set; }

        public IList<long?> Languages { get; set; }

        public Dictionary<string, AdvancedTaskTranslation> Translations { get; set; }

        public object TaskValidation { get; set; }
    }
}
