/*
 * Represents one entry in a unified task list that mixes corporate and non-corporate tasks, with
 * its status, title, viewers, comments, subtasks and icon for display. Status is an Enum whose
 * meaning depends on IsCorporate: corporate rows report UnifiedStatus and others report
 * Resolution. Derived texts such as Title, ViewersText, SubtasksText, TypeName and TypeImage are
 * computed from ItemType and related values on each read. Whether comments may be shown is read
 * from the user profile service through the Splat locator every time IsShowComments is evaluated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZennoVex.Controls.SfListViewExtension;
using ZennoVex.Converters;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Services.UserProfiles;
using Splat;
using Xamarin.Forms;

namespace ZennoVex.Models.Tasks.UnifiedTasks
{
    public class UnifiedTaskVm : TaskVm<Enum>, IGroupVm
    {
        private DateTime? _submissionDate;
        private UnifiedTaskSubType _itemSubType;
        private LocationVm _location;
        private UnifiedTaskType _itemType;
        private int _individualsCount;
        private IList<UserVm> _viewers;
        private bool _isUpcoming;
        private bool _isHasNewComment;
        private int _commentsCount;
        private bool _isCorporate;
        private double _percentCompleted;
        private bool _isFlagged;
        private UserVm _owner;
        private UnifiedTaskResolutionVm _resolution;
        private UnifiedTaskStatusVm _unifiedStatus;

        public string TaskId { get; set; }

        public string ParentId { get; set; }

        public UserVm AssignedToUser { get; set; }

        public RoleVm AssignedToRole { get; set; }

        public List<int> Due { get; set; } = new List<int>();

        /// <summary>
        /// A user assignee takes precedence over a role; the text ends with a spaced bar as a
        /// separator, and neither assignee gives an empty string.
        /// </summary>
        public string AssignedText =>
            AssignedToUser != null
                ? $"{AppStrings.AssignedTo} {AssignedToUser.Name}   |"
                : AssignedToRole != null
                    ? $"{AppStrings.AssignedTo} {AssignedToRole.Name}   |"
                    : string.Empty;

        /// <summary>
        /// Settable here rather than computed, so whoever fills the list decides the grouping
        /// section.
        /// </summary>
        public int GroupKey { get; set; }

        public DateTime? SubmissionDate
        {
            get => _submissionDate;
            set
            {
                _submissionDate = value;
                OnPropertyChanged(nameof(SubmissionDate));
            }
        }

        public UnifiedTaskSubType ItemSubType
        {
            get => _itemSubType;
            set
            {
                _itemSubType = value;
                OnPropertyChanged(nameof(ItemSubType));
            }
        }

        public LocationVm Location
        {
            get => _location;
            set
            {
                _location = value;
                OnPropertyChanged(nameof(Location));
            }
        }

        public UnifiedTaskType ItemType
        {
            get => _itemType;
            set
            {
                _itemType = value;
                OnPropertyChanged(nameof(ItemType));
            }
        }

        public int IndividualsCount
        {
            get => _individualsCount;
            set
            {
                _individualsCount = value;
                OnPropertyChanged(nameof(IndividualsCount));
            }
        }

        public IList<UserVm> Viewers
        {
            get => _viewers;
            set
            {
                _viewers = value;
                OnPropertyChanged(nameof(Viewers));
            }
        }

        public bool IsUpcoming
        {
            get => _isUpcoming;
            set
            {
                _isUpcoming = value;
                OnPropertyChanged(nameof(IsUpcoming));
            }
        }

        public bool IsJustReadComments { get; set; }

        public bool IsHasNewComment
        {
            get => _isHasNewComment;
            set
            {
                _isHasNewComment = value;
                OnPropertyChanged(nameof(IsHasNewComment));
            }
        }

        public int CommentsCount
        {
            get => _commentsCount;
            set
            {
                _commentsCount = value;
                OnPropertyChanged(nameof(CommentsCount));
            }
        }

        public bool IsCorporate
        {
            get => _isCorporate;
            set
            {
                _isCorporate = value;
                OnPropertyChanged(nameof(IsCorporate));
            }
        }

        public double PercentCompleted
        {
            get => _percentCompleted;
            set
            {
                _percentCompleted = value;
                OnPropertyChanged(nameof(PercentCompleted));
            }
        }

        public bool IsFlagged
        {
            get => _isFlagged;
            set
            {
                _isFlagged = value;
                OnPropertyChanged(nameof(IsFlagged));
            }
        }

        /// <summary>
        /// Resolved from the service locator on each read, so a change in the profile settings is
        /// seen the next time IsShowComments is evaluated.
        /// </summary>
        private bool IsCommentAvailable => Locator.Current.GetService<IUserProfileService>().Settings.UserSettings.AllowCommentsForTasks;

        public UserVm Owner
        {
            get => _owner;
            set
            {
                _owner = value;
                OnPropertyChanged(nameof(Owner));
            }
        }

        public UnifiedTaskResolutionVm Resolution
        {
            get => _resolution;
            set
            {
                _resolution = value;
                OnPropertyChanged(nameof(Resolution));
                OnPropertyChanged(nameof(Status));
                // The status icon and Status both derive from the resolution for non-corporate
                // rows, so both are re-raised here and in the UnifiedStatus setter.
                OnPropertyChanged(nameof(UnifiedStatusIcon));
            }
        }

        public virtual UnifiedTaskStatusVm UnifiedStatus
        {
            get => _unifiedStatus;
            set
            {
                _unifiedStatus = value;
                OnPropertyChanged(nameof(UnifiedStatus));
                OnPropertyChanged(nameof(Status));
                OnPropertyChanged(nameof(UnifiedStatusIcon));
            }
        }

        /// <summary>
        /// Depends on Status, DueDate and IsLocal; only the Resolution and UnifiedStatus setters
        /// raise a change for it.
        /// </summary>
        public ImageSource UnifiedStatusIcon => Status.GetImageSource(DueDate, IsLocal, false, false);

        public override Enum Status
        {
            // IsCorporate picks which stored value is reported, so flipping it changes Status
            // without changing either backing field; its own setter raises only IsCorporate.
            get => IsCorporate ? UnifiedStatus : (Enum)Resolution;
            set
            {
                // Routes the value by its runtime type to the matching backing field; an enum of
                // any other type is ignored, yet Status is still raised. Writing the fields
                // directly raises neither UnifiedStatus, Resolution nor UnifiedStatusIcon.
                switch (value)
                {
                    case UnifiedTaskResolutionVm res:
                        _resolution = res;
                        break;

                    case UnifiedTaskStatusVm sta:
                        _unifiedStatus = sta;
                        break;
                }

                OnPropertyChanged(nameof(Status));
            }
        }

        public override string Title
        {
            get
            {
                // Quick walk tasks with a submission date get the date and the quick walk label
                // appended, e.g. "Check shelves (date Quick Walk)"; without a date the plain title
                // is used.
                if (ItemType == UnifiedTaskType.QuickWalkTask)
                {
                    if (SubmissionDate != null)
                    {
                        return $"{base.Title} ({(SubmissionDate?.ToDateTimeFormat(DateTimeFormatType.DateFormat))} {AppStrings.QuickWalk})";
                    }
                }

                if (ItemType == UnifiedTaskType.StoreVisitTask)
                {
                    // Store visit tasks get the location name in brackets in front, e.g. location
                    // "North" and title "Check shelves" give "[North] Check shelves". The prefix
                    // is added only for a non-blank name and a positive Id, and skipped when the
                    // title already contains it, so an already prefixed title is not prefixed
                    // twice.
                    if (!string.IsNullOrWhiteSpace(Location?.Name) && Location?.Id.ToLong() > 0)
                    {
                        var fomattedLocation = $"[{Location.Name}]";
                        if (!base.Title.Contains(fomattedLocation))
                        {
                            return fomattedLocation + " " + base.Title;
                        }
                    }
                }

                return base.Title;
            }
            set
            {
                base.Title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        public string ViewersText
        {
            get
            {
                // Viewer text applies only to non-corporate rows that have a TaskId and are
                // distributed, quick or validation tasks; every other row returns null rather than
                // an empty string.
                if (TaskId != null && !IsCorporate)
                {
                    switch (ItemType)
                    {
                        case UnifiedTaskType.Distributed:
                        case UnifiedTaskType.Quick:
                        case UnifiedTaskType.Validation:
                            int count = 0;
                            if (Viewers != null)
                            {
                                count = Viewers.Count;
                                // A single viewer is named, e.g. "(viewed by Ann Lee)"; otherwise
                                // the count is shown, e.g. "(3 views)", and a null Viewers list
                                // counts as 0.
                                if (count == 1)
                                {
                                    return $"({AppStrings.ViewedBy.ToLower()} {Viewers.FirstOrDefault()?.FullName})";
                                }
                            }

                            return $"({count} {AppStrings.Views.ToLower()})";
                    }
                }

                return null;
            }
        }

        public string TypeName => GetTypeName();

        public string TypeImage => GetTaskIcon();

        public bool IsCritical => Priority == PriorityVm.Critical;

        public bool IsShowComments => !IsCorporate && IsCommentAvailable;

        /// <summary>
        /// Matches the split in GetTypeName and GetTaskIcon, where a distributed task with any
        /// individuals counts as individual and with none as a location task.
        /// </summary>
        public bool IsDistributedIndividual => ItemType == UnifiedTaskType.Distributed && IndividualsCount != 0;

        public IList<UnifiedTaskVm> SubTasks { get; set; }

        public string SubtasksText
        {
            get
            {
                if (SubTasks == null)
                {
                    return string.Empty;
                }

                // Only distributed and communication tasks show subtask counts. Exactly one
                // subtask uses the singular pattern; any other count, including 0 for an empty
                // list, uses the plural one.
                if (ItemType == UnifiedTaskType.Distributed || ItemType == UnifiedTaskType.Communication)
                {
                    if (SubTasks.Count == 1)
                    {
                        if (IsSubtasksOverdue)
                        {
                            // When any subtask is overdue, the overdue pattern is appended and the
                            // format gets two values: the total and the overdue count, e.g. 4
                            // subtasks with 1 overdue formats with "4" and 1.
                            return StringHelper.Format($"{AppStrings.SubtaskCount} {AppStrings.SubtasksOverdue}", SubTasks.Count.ToString(), SubTasks.Count(SubtaskOverdueFunc));
                        }

                        return StringHelper.Format(AppStrings.SubtaskCount, SubTasks.Count.ToString());
                    }

                    if (IsSubtasksOverdue)
                    {
                        return StringHelper.Format($"{AppStrings.SubtasksCount} {AppStrings.SubtasksOverdue}", SubTasks.Count.ToString(), SubTasks.Count(SubtaskOverdueFunc));
                    }

                    return StringHelper.Format(AppStrings.SubtasksCount, SubTasks.Count.ToString());
                }

                return string.Empty;
            }
        }

        public bool IsSubtasksOverdue => SubTasks != null && SubTasks.Any(SubtaskOverdueFunc);

        public bool IsShowSubtasks => SubTasks != null && SubTasks.Count > 0;

        /// <summary>
        /// Uses this parent's IsCorporate, not the subtask's. For corporate parents a passed due
        /// date alone counts as overdue; otherwise the subtask must also be unresolved, with a
        /// resolution of None or NotComplete.
        /// </summary>
        private bool SubtaskOverdueFunc(UnifiedTaskVm vm)
        {
            if (IsCorporate)
            {
                return vm.IsDueDatePassed;
            }

            return vm.IsDueDatePassed && (vm.Resolution == UnifiedTaskResolutionVm.None || vm.Resolution == UnifiedTaskResolutionVm.NotComplete);
        }

        private string GetTypeName()
        {
            string result = string.Empty;
            // Item types not listed here fall through with an empty name.
            switch (ItemType)
            {
                case UnifiedTaskType.Distributed:
                    result = IndividualsCount == 0 ? AppStrings.LocationTask : AppStrings.IndividualTask;
                    break;
                case UnifiedTaskType.Quick:
                    result = AppStrings.QuickTask;
                    // Quick tasks are prefixed with their sub type label when they came from a
                    // quick walk or a store visit, e.g. a quick walk sub type gives the quick walk
                    // label followed by the quick task label.
                    if (ItemSubType == UnifiedTaskSubType.QuickWalk)
                    {
                        result = AppStrings.QuickWalk + " " + result;
                    }
                    else if (ItemSubType == UnifiedTaskSubType.StoreVisit)
                    {
                        result = AppStrings.StoreVisit + " " + result;
                    }

                    break;
                case UnifiedTaskType.Validation:
                    result = AppStrings.ValidationTask;
                    break;
                case UnifiedTaskType.Communication:
                    result = AppStrings.CommunicationTask;
                    break;
                case UnifiedTaskType.StoreVisitTask:
                    result = AppStrings.StoreVisitTask;
                    break;
                case UnifiedTaskType.QuickWalkTask:
                    result = AppStrings.QuickWalkTask ?? "";
                    break;
                case UnifiedTaskType.VisitFollowUpTask:
                    result = AppStrings.VisitFollowUpTask ?? "";
                    break;
            }

            return result;
        }

        private string GetTaskIcon()
        {
            string result = string.Empty;
            // Mirrors GetTypeName's cases, and unlisted item types get an empty image name.
            switch (ItemType)
            {
                case UnifiedTaskType.Distributed:
                    result = IndividualsCount == 0 ? "list_icon_location_task.png" : "list_icon_indivdual_task.png";

                    break;
                case UnifiedTaskType.Quick:
                    result = "list_icon_quick_task.png";
                    break;
                case UnifiedTaskType.Validation:
                    result = "list_icon_validation_task.png";
                    break;
                case UnifiedTaskType.Communication:
                    result = "list_icon_communication_task.png";
                    break;
                case UnifiedTaskType.StoreVisitTask:
                    result = "list_icon_store_visit_task.png";
                    break;
                case UnifiedTaskType.QuickWalkTask:
                    // Quick walk and visit follow-up tasks assigned to a role with a positive Id
                    // use the location icon; otherwise, including when no role is set, they use
                    // the quick task icon.
                    result = AssignedToRole?.Id > 0 ? "list_icon_location_task.png" : "list_icon_quick_task.png";
                    break;
                case UnifiedTaskType.VisitFollowUpTask:
                    result = AssignedToRole?.Id > 0 ? "list_icon_location_task.png" : "list_icon_quick_task.png";
                    break;
            }

            return result;
        }

        /// <summary>
        /// Starts empty so a row that is never assigned a section still has a non-null group name.
        /// </summary>
        public string GroupName { get; set; } = string.Empty;
    }
}
