/*
 * Models one subtask for display and editing: identity, text, assignee or role, priority, dates,
 * effort, status, deferred actions and child counts. Setters for AssignedTo, Role, DueDate and
 * Status also raise changes for each composed property that reads them, so labels such as
 * AssignedDueDetail refresh. Two subtasks are equal when both have an Id and the Ids match, and
 * the hash code follows the same Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using ZennoVex.Resources;

namespace ZennoVex.Models.Tasks.Subtasks
{
    public class SubtaskVm : BaseVm, IGenericTaskVm<SubtaskStatusVm>
    {
        private string _id;
        public string Id
        {
            get => _id;
            set
            {
                _id = value;
                OnPropertyChanged(nameof(Id));
            }
        }

        private string _title = string.Empty;
        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        private string _description = string.Empty;
        public string Description
        {
            get => _description;
            set
            {
                _description = value;
                OnPropertyChanged(nameof(Description));
            }
        }

        private UserVm _assignedTo;
        /// <summary>
        /// Changing the user refreshes every label built from AssignedToName. DueDetailAssignedRole
        /// is not raised here, because it reads only Role.
        /// </summary>
        public UserVm AssignedTo
        {
            get => _assignedTo;
            set
            {
                _assignedTo = value;
                OnPropertyChanged(nameof(AssignedTo));
                OnPropertyChanged(nameof(AssignedToName));
                OnPropertyChanged(nameof(AssignedDetail));
                OnPropertyChanged(nameof(AssignedDueDetail));
                OnPropertyChanged(nameof(AssignedDueDetailAndOverdue));
            }
        }

        private RoleVm _role;
        public RoleVm Role
        {
            get => _role;
            set
            {
                _role = value;
                OnPropertyChanged(nameof(Role));
                OnPropertyChanged(nameof(DueDetailAssignedRole));
                OnPropertyChanged(nameof(AssignedToName));
                OnPropertyChanged(nameof(AssignedDetail));
                OnPropertyChanged(nameof(AssignedDueDetail));
                OnPropertyChanged(nameof(AssignedDueDetailAndOverdue));
            }
        }

        private PriorityVm _priority;
        public PriorityVm Priority
        {
            get => _priority;
            set
            {
                _priority = value; 
                OnPropertyChanged(nameof(Priority));
            }
        }

        private DateTime? _startDate;
        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                _startDate = value; 
                OnPropertyChanged(nameof(StartDate));
            }
        }

        private DateTime? _dueDate;
        /// <summary>
        /// Raises every label that prints the due date or an overdue count, along with IsDuePassed.
        /// </summary>
        public DateTime? DueDate
        {
            get => _dueDate;
            set
            {
                _dueDate = value;
                OnPropertyChanged(nameof(DueDate));
                OnPropertyChanged(nameof(AssignedDueDetail));
                OnPropertyChanged(nameof(DueDetailAssignedRole));
                OnPropertyChanged(nameof(DueDetail));
                OnPropertyChanged(nameof(IsDuePassed));
                OnPropertyChanged(nameof(AssignedDueDetailAndOverdue));
            }
        }
        /// <summary>
        /// DueTime, IsOverdue, the counts and the order index are plain auto-properties with no
        /// change notification, and IsOverdue is not derived from DueDate.
        /// </summary>
        public TimeSpan? DueTime { get; set; }

        public bool IsOverdue { get; set; }

        private bool _isLocal;
        public bool IsLocal
        {
            get => _isLocal;
            set
            {
                _isLocal = value;
                OnPropertyChanged(nameof(IsLocal));
            }
        }

        private int? _estWorkEffort;
        public int? EstWorkEffort
        {
            get => _estWorkEffort;
            set
            {
                _estWorkEffort = value;
                OnPropertyChanged(nameof(EstWorkEffort));
            }
        }

        private bool _isCanBeModified = true;
        public bool IsCanBeModified
        {
            get => _isCanBeModified;
            set
            {
                _isCanBeModified = value;
                OnPropertyChanged(nameof(IsCanBeModified));
            }
        }

        private bool _isCanBeOpened = true;
        public bool IsCanBeOpened
        {
            get => _isCanBeOpened;
            set
            {
                _isCanBeOpened = value;
                OnPropertyChanged(nameof(IsCanBeOpened));
            }
        }

        /// <summary>
        /// A new subtask starts Open, and any other status counts as completed.
        /// </summary>
        private SubtaskStatusVm _status = SubtaskStatusVm.Open;
        public SubtaskStatusVm Status
        {
            get => _status;
            set
            {
                _status = value;
                OnPropertyChanged(nameof(Status));
                OnPropertyChanged(nameof(IsCompleted));
            }
        }

        public bool HasDeferredActions => DeferredActionIds?.Any() == true;

        private IList<string> _deferredActionIds;
        public IList<string> DeferredActionIds
        {
            get => _deferredActionIds;
            set
            {
                _deferredActionIds = value;
                OnPropertyChanged(nameof(DeferredActionIds));
                OnPropertyChanged(nameof(HasDeferredActions));
            }
        }

        public double PercentComplete { get; set; }

        public int SubtaskCount { get; set; }

        public int ActiveSubtaskCount { get; set; }

        public int CompleteSubtaskCount { get; set; }
        
        public int NaSubtaskCount { get; set; }

        public string TaskId { get; set; }

        public int OrderIndex { get; set; }

        /// <summary>
        /// A set user wins even without a positive Id; otherwise the role name is used, and with
        /// neither the localized Unassigned text.
        /// </summary>
        public string AssignedToName => AssignedTo != null ? AssignedTo.Name : Role != null ? Role.Name : AppStrings.Unassigned;

        public bool IsCompleted => Status != SubtaskStatusVm.Open;
        
        public string AssignedDetail => AppStrings.AssignedTo + " " + AssignedToName;

        public string AssignedDueDetail => $"{AppStrings.AssignedTo} {AssignedToName} | {AppStrings.Due} {DueDate.ToDateTimeFormat()}";

        /// <summary>
        /// Without a due date this falls back to AssignedDetail. With one it reuses DueDetail, so
        /// an overdue count is appended once the day has passed.
        /// </summary>
        public string AssignedDueDetailAndOverdue => DueDate != null ? $"{AppStrings.AssignedTo} {AssignedToName} | {DueDetail}" : AssignedDetail;
        
        /// <summary>
        /// Names only the role, never the user; with a null role the name slot is empty.
        /// </summary>
        public string DueDetailAssignedRole => DueDate != null ? $"{AppStrings.Due} {DueDate.ToDateTimeFormat()} | {AppStrings.AssignedTo} {Role?.Name}" : $"{AppStrings.AssignedTo} {Role?.Name}";

        /// <summary>
        /// A null DueDate is tested as DateTime.MinValue, the value GetValueOrDefault returns.
        /// </summary>
        public bool IsDuePassed => DueDate.GetValueOrDefault().IsDayPassed();

        public string DueDetail
        {
            get
            {
                var result = $"{AppStrings.Due} {DueDate.ToDateTimeFormat()}";

                // The count is shown through Math.Abs, so its sign never appears. The singular
                // label is chosen only when that absolute value, cast to int, is 1. For example, 3
                // days gives "(3 " followed by the lower-cased DaysAgo text and ")".
                if (DueDate.GetValueOrDefault().IsDayPassed())
                {
                    var dayOrDays = (int)Math.Abs(DueDate.GetValueOrDefault().GetDaysPassed()) == 1 ? AppStrings.DayAgo : AppStrings.DaysAgo;
                    result += $" ({Math.Abs(DueDate.GetValueOrDefault().GetDaysPassed())} {dayOrDays.ToLower()})";
                }
                return result;
            }
        }

        /// <summary>
        /// The four counts are assigned independently and are not checked to add up. For example,
        /// counts 5, 2, 2 and 1 give 5, then 2, 2 and 1 inside the parentheses, each before its
        /// lower-case label.
        /// </summary>
        public string SubtasksCountStatistic => $"{SubtaskCount} {AppStrings.SubtasksLower} ({ActiveSubtaskCount} {AppStrings.ActiveLower}, {CompleteSubtaskCount} {AppStrings.CompleteLower}, " +
                                                $"{NaSubtaskCount} {AppStrings.NALower})";

        public override bool Equals(object obj)
        {
            // Id equality applies only when both Ids are non-null; otherwise the base comparison
            // decides.
            var subtask = obj as SubtaskVm;
            if (subtask != null && subtask.Id != null && Id != null)
            {
                return subtask.Id == Id;
            }
            return base.Equals(obj);
        }
        public override int GetHashCode()
        {
            // Consistent with Equals: equal non-null Ids give equal hashes. Changing Id while the
            // object sits in a hashed collection changes its hash, and the entry can then no
            // longer be found.
            return Id == null ? base.GetHashCode() : Id.GetHashCode();
        }
    }
}
