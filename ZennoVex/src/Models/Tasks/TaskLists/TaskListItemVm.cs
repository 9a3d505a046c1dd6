/*
 * Represents one row in the task creation list, extending the corporate task model with
 * distribution, ownership, subtask and recurrence data. Most setters raise notifications for the
 * derived text properties that read them, so the row's labels refresh when a source value changes.
 * TaskType is chosen from several flags in a fixed priority order, and Details and AssignedTo
 * combine it with counts and assignees into display strings. Group places the row in a list
 * section from its local, quick, recurring and status state, and GroupKey and GroupName expose
 * that section for grouping.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ZennoVex.Controls.SfListViewExtension;
using ZennoVex.Converters;
using ZennoVex.Helpers;
using Newtonsoft.Json;
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using ZennoVex.Models.Tasks.CorporateTasks;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Models.Tasks.TaskLists;

namespace ZennoVex.Models.Tasks.TaskLists
{
    public class TaskListItemVm : TaskVm<CorporateTaskStatusVm>, IGroupVm
    {
        private DateTime? _distributionDate;
        private int? _estWorkEffort;
        private UserVm _owner;
        private DateTime? _updatedAt;
        private int _subTasksCount;
        private bool _isCommunication;
        private bool _isStoreVisit;
        private string _parentQuickWalkId;
        private bool _isQuickTask;
        private bool _isRecurringTask;
        private string _parentStoreVisitId;
        private DistributionType _distributionScope;
        /// <summary>
        /// Initialized to an empty collection so AssignedUser can call FirstOrDefault on it before
        /// any users are assigned.
        /// </summary>
        private ObservableCollection<UserVm> _assignedUsers = new ObservableCollection<UserVm>();

        public TaskListItemVm()
        {
            // Each call passes a computed property followed by the properties it is built from:
            // IsCritical from Priority, AssignedTo and Details from AssignedRole, GroupKey and
            // GroupName from Status and IsLocal. Details is listed because it embeds AssignedTo.
            this.RedeliverPropertyChanges(nameof(IsCritical), nameof(Priority));
            this.RedeliverPropertyChanges(nameof(AssignedTo), nameof(AssignedRole));
            this.RedeliverPropertyChanges(nameof(Details), nameof(AssignedRole));
            this.RedeliverPropertyChanges(nameof(GroupKey), nameof(Status), nameof(IsLocal));
            this.RedeliverPropertyChanges(nameof(GroupName), nameof(Status), nameof(IsLocal));
        }

        public DateTime? DistributionDate
        {
            get => _distributionDate;
            set
            {
                _distributionDate = value;
                OnPropertyChanged(nameof(DistributionDate));
                // ShowUpdatedDate depends on this date, so it is re-raised here and in the
                // UpdatedAt setter.
                OnPropertyChanged(nameof(ShowUpdatedDate));
            }
        }

        public int? EstWorkEffort
        {
            get => _estWorkEffort;
            set
            {
                _estWorkEffort = value;
                OnPropertyChanged(nameof(EstWorkEffort));
            }
        }

        public UserVm Owner
        {
            get => _owner;
            set
            {
                _owner = value;
                OnPropertyChanged(nameof(Owner));
            }
        }

        public DateTime? UpdatedAt
        {
            get => _updatedAt;
            set
            {
                _updatedAt = value;
                OnPropertyChanged(nameof(UpdatedAt));
                OnPropertyChanged(nameof(ShowUpdatedDate));
            }
        }

        public ObservableCollection<UserVm> AssignedUsers
        {
            get => _assignedUsers;
            set
            {
                _assignedUsers = value;
                OnPropertyChanged(nameof(AssignedUsers));
                // Replacing the whole collection changes which user AssignedUser returns, so the
                // assignee text and the Details line that contains it are refreshed.
                OnPropertyChanged(nameof(AssignedTo));
                OnPropertyChanged(nameof(Details));
            }
        }

        public override UserVm AssignedUser
        {
            // The single assigned user is the first entry of AssignedUsers, so the list is the
            // real store and this property is a view of it.
            get => AssignedUsers.FirstOrDefault();
            set
            {
                // Setting one user replaces every existing entry, so a multi-user assignment
                // collapses to this single user.
                AssignedUsers.Clear();
                AssignedUsers.Add(value);
                OnPropertyChanged(nameof(AssignedUser));
                OnPropertyChanged(nameof(AssignedTo));
                OnPropertyChanged(nameof(Details));
            }
        }

        public int SubTasksCount
        {
            get => _subTasksCount;
            set
            {
                _subTasksCount = value;
                OnPropertyChanged(nameof(SubTasksCount));
                // SubtasksText switches between the singular and plural pattern by this count, and
                // Details embeds SubtasksText.
                OnPropertyChanged(nameof(SubtasksText));
                OnPropertyChanged(nameof(Details));
            }
        }

        public bool IsCommunication
        {
            get => _isCommunication;
            set
            {
                _isCommunication = value;
                OnPropertyChanged(nameof(IsCommunication));
                OnPropertyChanged(nameof(TaskType));
                OnPropertyChanged(nameof(Details));
            }
        }

        public bool IsStoreVisit
        {
            get => _isStoreVisit;
            set
            {
                _isStoreVisit = value;
                OnPropertyChanged(nameof(IsStoreVisit));
                OnPropertyChanged(nameof(TaskType));
                OnPropertyChanged(nameof(Details));
            }
        }

        public string ParentQuickWalkId
        {
            get => _parentQuickWalkId;
            set
            {
                _parentQuickWalkId = value;
                OnPropertyChanged(nameof(ParentQuickWalkId));
                OnPropertyChanged(nameof(TaskType));
                OnPropertyChanged(nameof(Details));
            }
        }

        public bool IsQuickTask
        {
            get => _isQuickTask;
            set
            {
                _isQuickTask = value;
                OnPropertyChanged(nameof(IsQuickTask));
                // A quick task hides its subtask count and its updated date, so all three
                // dependent texts are re-raised.
                OnPropertyChanged(nameof(SubtasksText));
                OnPropertyChanged(nameof(Details));
                OnPropertyChanged(nameof(ShowUpdatedDate));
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

        public string ParentStoreVisitId
        {
            get => _parentStoreVisitId;
            set
            {
                _parentStoreVisitId = value;
                OnPropertyChanged(nameof(ParentStoreVisitId));
                OnPropertyChanged(nameof(TaskType));
                OnPropertyChanged(nameof(Details));
            }
        }

        public DistributionType DistributionScope
        {
            get => _distributionScope;
            set
            {
                _distributionScope = value;
                OnPropertyChanged(nameof(DistributionScope));
                OnPropertyChanged(nameof(TaskType));
                OnPropertyChanged(nameof(Details));
            }
        }

        public DistributionTarget DistributionTarget { get; set; }

        public long? CreatedByLocationId { get; set; }

        /// <summary>
        /// True only when both dates exist and the row is not a quick task; AccessibilityDatesText
        /// relies on this to read UpdatedAt.Value without a null check.
        /// </summary>
        public bool ShowUpdatedDate => DistributionDate != null && UpdatedAt != null && !IsQuickTask;

        /// <summary>
        /// Set independently of AssignedUsers, and AssignedTo uses this count, not the collection
        /// size, to choose the multiple-users text.
        /// </summary>
        public int UsersCount { get; set; }

        public IList<LocationVm> Locations { get; set; }

        public int DistributionTypeInt { get; set; }

        public bool IsRoleBasedTask { get; set; }

        public TaskTypeVm TaskType
        {
            get
            {
                // Checks run in a fixed order and the first match wins: store visit, then
                // follow-up of a store visit, then quick walk, then communication, individual and
                // location scope, and TaskToUser otherwise. For example, a row with IsStoreVisit
                // true and a ParentStoreVisitId still reports StoreVisit.
                if (IsStoreVisit)
                {
                    return TaskTypeVm.StoreVisit;
                }

                if (ParentStoreVisitId != null)
                {
                    // The role-based flag splits a follow-up between a task addressed to a role
                    // and one addressed to a user.
                    return IsRoleBasedTask ? TaskTypeVm.VisitFollowUpToRole : TaskTypeVm.VisitFollowUp;
                }

                if (ParentQuickWalkId != null)
                {
                    return IsRoleBasedTask ? TaskTypeVm.QuickWalkToRole : TaskTypeVm.QuickWalk;
                }

                // Both the communication flag and the communication scope must hold;
                // IsCommunication with an Individual scope falls through and yields Individual.
                if (IsCommunication && DistributionScope == DistributionType.Communication)
                {
                    return TaskTypeVm.Communication;
                }

                if (DistributionScope == DistributionType.Individual)
                {
                    return TaskTypeVm.Individual;
                }

                if (DistributionScope == DistributionType.Location)
                {
                    return TaskTypeVm.Location;
                }

                return TaskTypeVm.TaskToUser;
            }
        }

        public bool IsCritical => Priority == PriorityVm.Critical;

        public string AssignedTo
        {
            get
            {
                // A role with a positive Id, or any recurring task, always shows the role name,
                // even when that name is null.
                if (AssignedRole?.Id > 0 || IsRecurringTask)
                {
                    return StringHelper.Format(AppStrings.AssignedToPattern, AssignedRole?.Name);
                }

                // With UsersCount 3 the multiple-users pattern is formatted with 3; with 0 or 1
                // the single user's FullName is shown, falling back to Name.
                return UsersCount > 1
                    ? StringHelper.Format(AppStrings.AssignedToMultipleUsersPattern, UsersCount)
                    : StringHelper.Format(AppStrings.AssignedToPattern, AssignedUser?.FullName ?? AssignedUser?.Name);
            }
        }

        /// <summary>
        /// Recurring rows show the frequency and, only when NextProcessingDate has a value, the
        /// next distribution date after a wide gap. Other rows show the type label, then
        /// SubtasksText, which carries its own trailing gap, and then AssignedTo.
        /// </summary>
        public string Details => IsRecurringTask
            ? AppStrings.Frequency + ": " + Frequency.ToMultilingualString() + (NextProcessingDate.HasValue ? "          " + AppStrings.NextDistribution + ": " + NextProcessingDate?.ToDateTimeFormat(DateTimeFormatType.DateFormat) : string.Empty)
            : TaskType.GetTypeLabel() + "          " + SubtasksText + AssignedTo;

        /// <summary>
        /// Empty for quick tasks; otherwise a count of exactly 1 uses the singular pattern, any
        /// other count including 0 uses the plural one, and the result ends with the same gap that
        /// Details relies on.
        /// </summary>
        public string SubtasksText => IsQuickTask ? string.Empty : string.Format(SubTasksCount == 1 ? AppStrings.SubtaskCount : AppStrings.SubtasksCount, SubTasksCount) + "          ";

        public TaskCategoryVm Type { get; set; }

        public CorporateDepartmentVm CorporateDepartment { get; set; }

        public DistributionDepartmentVm DistributionDepartment { get; set; }

        public TaskCreationGroup Group
        {
            get
            {
                // The order decides overlaps: a local row is Queued even if it is quick or
                // recurring, and a quick row is Distributed regardless of its status. Only
                // non-local, non-quick, non-recurring rows scheduled to distribute land in
                // DistributionInProgress.
                if (IsLocal)
                {
                    return TaskCreationGroup.Queued;
                }
                else if (IsQuickTask)
                {
                    return TaskCreationGroup.Distributed;
                }
                else if (IsRecurringTask)
                {
                    return TaskCreationGroup.RecuringActive;
                }
                else if (Status == CorporateTaskStatusVm.ScheduledToDistribute)
                {
                    return TaskCreationGroup.DistributionInProgress;
                }
                else
                {
                    return TaskCreationGroup.Distributed;
                }
            }
        }

        /// <summary>
        /// The section's ordinal serves as the numeric grouping key, so sections sort by their
        /// order in TaskCreationGroup.
        /// </summary>
        public int GroupKey => Group.Ordinal();

        public string GroupName => Group.ToMultilingualString();

        public string LocalId { get; set; }

        public DateTime? NextProcessingDate { get; set; }

        public RecurringFrequenciesVm Frequency { get; set; }

        public RecurringSettingsVm RecurringSettings { get; set; }

        /// <summary>
        /// Builds a screen-reader string of due, distribution and updated dates, each segment
        /// followed by ". " even when its date is absent, so a row with no dates yields ". . . ". A
        /// new DateTimeFormatConverter is created for each date present.
        /// </summary>
        public string AccessibilityDatesText => (DueDate != null ? AppStrings.DueDate + " " + new DateTimeFormatConverter().Convert(DueDate.Value, typeof(string), null, null)?.ToString() : string.Empty) + ". " +
                                                (DistributionDate != null ? AppStrings.DistributionDate + " " + new DateTimeFormatConverter().Convert(DistributionDate.Value, typeof(string), null, null)?.ToString() : string.Empty) + ". " +
                                                (ShowUpdatedDate ? AppStrings.DateUpdated + " " + new DateTimeFormatConverter().Convert(UpdatedAt.Value, typeof(string), null, null)?.ToString() : string.Empty) + ". ";
    }
}
