using System;
using System.Collections.Generic;
using Splat;
using ZennoVex.Converters;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Services.UserProfiles;
using Xamarin.Forms;

namespace ZennoVex.Models.Tasks
{
    /// <summary>
    /// Represents the VM of task view for main screens.
    /// </summary>
    public class TaskViewTaskVm : TaskVm<TaskViewTaskStatusVm>, Controls.SfListViewExtension.IGroupVm
    {
        /// <summary>
        /// Backing fields for the notifying properties below; each setter also raises change events
        /// for the derived captions built from it.
        /// </summary>
        private bool _isFlagged;
        private bool _isRead;
        private bool _isHasNewComment;
        private int _commentsCount;
        private int _viewsCount;
        private DateTime? _distributionDate;
        private int _subtaskCount;

        /// <summary>
        /// A value indicating the task type.
        /// </summary>
        public TaskTypes TaskType { get; set; }

        /// <summary>
        /// Override getter and setter for add property changed call.
        /// </summary>
        public override string Title
        {
            // Hides the base Title so that the captions built from it are refreshed together with
            // it.
            get => base.Title;
            set
            {
                base.Title = value;
                // Raised here as well as in the base setter, so Title and AccessibilityTitleText
                // each notify twice per assignment; bindings only re-read them.
                OnPropertyChanged(nameof(Title));
                // TitleCaption is computed from Title, so it must be re-raised or the list cell
                // keeps the old caption.
                OnPropertyChanged(nameof(TitleCaption));
                OnPropertyChanged(nameof(AccessibilityTitleText));
            }
        }

        /// <summary>
        /// Gets a value used as task title caption.
        /// Including date for quick walk task and location for store visit task.
        /// </summary>
        public string TitleCaption
        {
            get
            {
                // Quick walk tasks with a distribution date append it, e.g. "Walk (12.03.2024
                // Quick Walk)"; without a date the plain title is used.
                if (TaskType == TaskTypes.QuickWalkTask)
                {
                    if (DistributionDate != null)
                    {
                        return Title + " (" + DistributionDate.ToDateTimeFormat(DateTimeFormatType.DateFormat) + " " + AppStrings.QuickWalk + ")";
                    }
                }
                // Store visit tasks get a location prefix only when both name and id are present
                // and the id is not "0".
                if (TaskType == TaskTypes.StoreVisitTask && !string.IsNullOrWhiteSpace(LocationName) && !string.IsNullOrWhiteSpace(LocationId) && LocationId != "0")
                {
                    var locationPrefix = "[" + LocationName + "]";
                    // Skips the prefix when the title already contains it, so "[Store 5] Check" is
                    // not shown as "[Store 5] [Store 5] Check".
                    if (!Title.Contains(locationPrefix))
                    {
                        return locationPrefix + " " + Title;
                    }
                }
                return Title;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the task owner name
        /// </summary>
        public string OwnerName
        {
            // Starts as an empty string, so FromText shows the "From: - " form until a name is
            // set.
            get => _ownerName;
            set
            {
                _ownerName = value;
                OnPropertyChanged(nameof(OwnerName));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the task creator id.
        /// </summary>
        public string CreatorId { get; set; }

        /// <summary>
        /// Gets a value used as task owner caption.
        /// </summary>
        public string FromText => string.IsNullOrWhiteSpace(OwnerName) ? AppStrings.FromColon + " - " : AppStrings.FromColon + " " + OwnerName + " ";

        /// <summary>
        /// Gets a value indicating the task assigned user name.
        /// Never null if <see cref="AssignedRoleName"/> is null.
        /// </summary>
        public string AssignedUserName { get; set; }

        /// <summary>
        /// Gets a value indicating the task assigned role name.
        /// Never null if <see cref="AssignedUserName"/> is null.
        /// </summary>
        public string AssignedRoleName { get; set; }

        /// <summary>
        /// Gets a value indicating that the task is assigned to role.
        /// <see langword="true"/> if is, <see langword="false"/> otherwise.
        /// </summary>
        public bool IsAssignedToRole => !string.IsNullOrWhiteSpace(AssignedRoleName);

        /// <summary>
        /// Gets a value used as task type text.
        /// </summary>
        public string TypeName => GetTypeName();

        /// <summary>
        /// Gets a value used as task type icon image path.
        /// </summary>
        public string TypeIcon => GetTypeIcon();

        /// <summary>
        /// Gets a value used as task status image source.
        /// </summary>
        public ImageSource TaskStatusIcon => GetStatusIcon();

        /// <summary>
        /// These flags have no change notification; they are read when the derived captions are
        /// next evaluated, so they must be set before those captions are bound or re-raised.
        /// </summary>
        public bool IsAdvanced { get; set; }

        public bool IsIndividual { get; set; }

        public bool IsCorporate { get; set; }

        public bool IsUpcoming { get; set; }

        public bool IsCritical { get; set; }

        public bool IsComplete { get; set; }

        public bool IsClosed { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the task flagged or not.
        /// </summary>
        public bool IsFlagged
        {
            // Flag and read state both feed AccessibilityTitleText, which is why their setters
            // re-raise it.
            get => _isFlagged;
            set
            {
                _isFlagged = value;
                OnPropertyChanged(nameof(IsFlagged));
                OnPropertyChanged(nameof(AccessibilityTitleText));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the task was read or not.
        /// </summary>
        public bool IsRead
        {
            get => _isRead;
            set
            {
                _isRead = value;
                OnPropertyChanged(nameof(IsRead));
                OnPropertyChanged(nameof(AccessibilityTitleText));
            }
        }

        /// <summary>
        /// Gets a value indicating whether allowed to have comments on tasks or not.
        /// </summary>
        private bool IsCommentAvailable => Locator.Current.GetService<IUserProfileService>().Settings.UserSettings.AllowCommentsForTasks;

        /// <summary>
        /// Gets whether to show the count of the comments of the task or not.
        /// </summary>
        public bool IsShowComments => !IsCorporate && IsCommentAvailable;

        /// <summary>
        /// Gets or sets a value indicating whether the task commnets cell is flashing due to comming of a new comment or not.
        /// </summary>
        public bool IsHasNewComment
        {
            // Setting it to the same value still raises the change event, which the flashing cell
            // binding depends on.
            get => _isHasNewComment;
            set
            {
                _isHasNewComment = value;
                OnPropertyChanged(nameof(IsHasNewComment));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the count of comments for the task.
        /// </summary>
        public int CommentsCount
        {
            get => _commentsCount;
            set
            {
                // Comment count appears only in the accessibility details text, so that caption is
                // re-raised here.
                _commentsCount = value;
                OnPropertyChanged(nameof(CommentsCount));
                OnPropertyChanged(nameof(AccessibilityDetailsText));
            }
        }

        /// <summary>
        /// Indicates whether the user has just read or not.
        /// </summary>
        public bool IsJustReadComments { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the count of views of the task.
        /// </summary>
        public int ViewsCount
        {
            get => _viewsCount;
            set
            {
                // Both viewer captions depend on the count, so both are re-raised along with it.
                _viewsCount = value;
                OnPropertyChanged(nameof(ViewsCount));
                OnPropertyChanged(nameof(ViewersText));
                OnPropertyChanged(nameof(FromViewerText));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the name of the last viewer of the task.
        /// </summary>
        public string LastViewedBy { get; set; }

        /// <summary>
        /// Gets a value used as the viewers caption of the task.
        /// </summary>
        public string ViewersText
        {
            get
            {
                // Only tasks with an id that are not corporate, and only communications or
                // validation tasks, get a viewers caption; every other case returns null.
                if (Id != null)
                {
                    if (IsCorporate == false)
                    {
                        switch (TaskType)
                        {
                            case TaskTypes.CommunicationsTask:
                            case TaskTypes.ValidationTask:
                                // A single known viewer is named, e.g. "(viewed by Ann)";
                                // otherwise the count is shown, e.g. "(3 views)", including "(0
                                // views)".
                                if (!string.IsNullOrWhiteSpace(LastViewedBy) && ViewsCount == 1)
                                {
                                    return "(" + AppStrings.ViewedBy.ToLower() + " " + LastViewedBy + ")";
                                }
                                return $"({ViewsCount} {AppStrings.Views.ToLower()})";
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Gets a value indicating when the task was created and who had viewed it.
        /// Example: "From {ownerName} {viewerName}".
        /// </summary>
        public string FromViewerText => FromText + " " + ViewersText;

        /// <summary>
        /// Gets a value indicating the count of sub tasks for the task.
        /// </summary>
        public int SubtaskCount
        {
            get => _subtaskCount;
            set
            {
                // SubtaskCount itself is not announced; only the captions derived from it are
                // refreshed.
                _subtaskCount = value;
                OnPropertyChanged(nameof(IsShowSubtasks));
                OnPropertyChanged(nameof(SubtasksText));
                OnPropertyChanged(nameof(AccessibilityDetailsText));
            }
        }

        /// <summary>
        /// Gets a value used as task subtasks text.
        /// </summary>
        public string SubtasksText => IsCorporate == false ? (SubtaskCount == 1 ? StringHelper.Format(AppStrings.SubtaskCount, SubtaskCount) : StringHelper.Format(AppStrings.SubtasksCount, SubtaskCount)) : null;

        /// <summary>
        /// Gets a value indicating whether show the subtasks count or not.
        /// Only for assigned validation tasks or new added sub tasks on one distribution date tasks.
        /// </summary>
        public bool IsShowSubtasks
        {
            get
            {
                if (!IsCorporate)
                {
                    // && binds tighter than ||, so the count is shown for any type outside the
                    // five listed, or for any type once SubtaskCount is above 0.
                    return
                    TaskType != TaskTypes.UserTask &&
                        TaskType != TaskTypes.QuickWalkTask &&
                        TaskType != TaskTypes.StoreVisitTask &&
                        TaskType != TaskTypes.VisitFollowUpTask &&
                        TaskType != TaskTypes.ValidationTask ||
                        SubtaskCount > 0;
                }
                return false;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the task distribution date. May be null.
        /// </summary>
        public DateTime? DistributionDate
        {
            get => _distributionDate;
            set
            {
                // TitleCaption is not re-raised here, so a later date change does not refresh an
                // already bound caption.
                _distributionDate = value;
                OnPropertyChanged(nameof(DistributionDate));
            }
        }

        public string LocationId { get; set; }

        public string LocationName { get; set; }

        /// <summary>
        /// Unknown task types fall back to the quick task name.
        /// </summary>
        private string GetTypeName()
        {
            switch (TaskType)
            {
                case TaskTypes.UserTask:
                    return AppStrings.UserTask;

                case TaskTypes.RoleTask:
                    return AppStrings.RoleTask;

                case TaskTypes.QuickTask:
                    return AppStrings.QuickTask;

                case TaskTypes.StoreVisitTask:
                    return AppStrings.StoreVisitTask;

                case TaskTypes.QuickWalkTask:
                    return AppStrings.QuickWalkTask;

                case TaskTypes.CommunicationsTask:
                    return AppStrings.CommunicationTask;

                case TaskTypes.VisitFollowUpTask:
                    return AppStrings.VisitFollowUpTask;

                case TaskTypes.ValidationTask:
                    return AppStrings.ValidationTask;

                case TaskTypes.IndividualTask:
                    return AppStrings.IndividualTask;

                default:
                    return AppStrings.QuickTask;
            }
        }

        /// <summary>
        /// Several types share one icon; unlisted types use the advanced task icon.
        /// </summary>
        private string GetTypeIcon()
        {
            switch (TaskType)
            {
                case TaskTypes.RoleTask:
                case TaskTypes.UserTask:
                case TaskTypes.QuickTask:
                case TaskTypes.CommunicationsTask:
                case TaskTypes.IndividualTask:
                    return "list_icon_advanced_task.png";

                case TaskTypes.StoreVisitTask:
                    return "list_icon_store_visit_task.png";

                case TaskTypes.QuickWalkTask:
                case TaskTypes.VisitFollowUpTask:
                    return "list_icon_quick_task.png";

                case TaskTypes.ValidationTask:
                    return "list_icon_validation_task.png";

                default:
                    return "list_icon_advanced_task.png";
            }
        }

        /// <summary>
        /// Order matters: local state wins over completion, and completion and closed state win
        /// over overdue, so a completed overdue task shows as completed.
        /// </summary>
        private ImageSource GetStatusIcon()
        {
            if (IsLocal)
            {
                return ImageSource.FromFile("status_scheduled.png");
            }
            else if (IsComplete)
            {
                return ImageSource.FromFile("status_completed.png");
            }
            else if (IsClosed)
            {
                return ImageSource.FromFile("status_closed.png");
            }
            else if (IsOverdue || IsDuePassed)
            {
                return ImageSource.FromFile("status_overdue.png");
            }
            else if (Status == TaskViewTaskStatusVm.Na)
            {
                // Quick walk/visit follow up/validation tasks subtasks not new/pending state
                return ImageSource.FromFile("status_completed.png");
            }
            else
            {
                // Not local, new tasks or pending sub tasks of quick walk/visit follow up/validation tasks
                return ImageSource.FromFile("status_open.png");
            }
        }

        /// <summary>
        /// Notify that only IGroupVm has this property.
        /// </summary>
        public int GroupKey { get; set; } = 0;

        /// <summary>
        /// Empty by default, with GroupKey 0, so ungrouped items all fall into one group.
        /// </summary>
        public string GroupName { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets a value indicating the distribution percent complete
        /// </summary>
        public double PercentComplete { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the departments list. Including their names.
        /// </summary>
        public List<string> Departments
        {
            get => _departments;
            set
            {
                // When department distribution is disabled in the user settings, assignments are
                // ignored and the list stays at its last value, initially empty.
                if(Locator.Current.GetService<IUserProfileService>().Settings.UserSettings.DistributionDepartmentsEnabled)
                {
                    _departments = value;
                    OnPropertyChanged(nameof(Departments));
                }
            }
        }

        /// <summary>
        /// Gets a value indicating the departments names separated by commas.
        /// </summary>
        public string DepartmentsName => string.Join(", ", Departments);

        /// <summary>
        /// Gets a value used as AutomationProperties.Name for the title/caption accessibility on the main screens.
        /// Example: New Task For Test 10. Pending. Flagged. Unread. Critical.
        /// </summary>
        public string AccessibilityTitleText =>
            // Task Title
            TitleCaption + ". " +
            (HasDeferredActions ? AppStrings.Pending : string.Empty) + "." +
            (IsFlagged ? AppStrings.Flagged : string.Empty) +
            ". " +
            (IsRead ? string.Empty : AppStrings.Unread) +
            ". " +
            (IsCritical ? AppStrings.Critical : string.Empty) +
            (".");

        /// <summary>
        /// Gets a value indicating the caption of the task view from and to parties for the accessibility.
        /// Example: Task  From User  {Viewer User Name}  Viewed By  {The same Viewer User Name}  
        /// </summary>
        public string AccessibilityTypeFromText => TypeName + ". " + FromText + ". " + ViewersText;

        /// <summary>
        /// Gets a value indicating the due date and the subtasks statistics for the task.
        /// for the accessibility.
        /// Example: Due Date  23.12.2009 ( 34 Days Passed)  53 Sub-Tasks( 6 Active,  15 Complete,  32 NA) 
        /// </summary>
        public string AccessibilityDetailsText =>
            // Task Details (Comment & Subtask)
            AppStrings.DueDate + " " + DueDateStringWithTimeAgo + ". " +
            (IsShowSubtasks ? SubtasksText : string.Empty) + ". " +
            (IsShowComments ? CommentsCount.ToString() + " " + AppStrings.Comments : string.Empty);

        /// <summary>
        /// Gets a value indicating the task department and their names for accessibiltiy.
        /// </summary>
        public string AccessibilityDepartmentText => AppStrings.Department + "  " + DepartmentsName;

        /// <summary>
        /// Holds the value of <see cref="Departments"/> property.
        /// </summary>
        List<string> _departments = new List<string>();

        /// <summary>
        /// Holds the value of <see cref="OwnerName"/> property.
        /// </summary>
        private string _ownerName = string.Empty;
    }
}
