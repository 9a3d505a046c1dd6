/*
 * Holds one quick walk for list display: task counts, status, location, creator and notification
 * settings. Status drives IsDraft, IsSubmitted and IsNotCreated, and through them the grouping,
 * the deferred-action state and the summary text. For that reason its setter re-raises change
 * events for every property derived from it. Each count setter likewise re-raises TasksDetails.
 * TasksDetails and TasksOverdueInfo form one summary: the first leaves its parenthesis open when
 * tasks are overdue, and the second closes it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ZennoVex.Controls.SfListViewExtension;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Models.Tasks.QuickWalkTasks;
using ZennoVex.Resources;
using ZennoVex.ViewModels.Popups.Selectors.Models;
using System.Linq;

namespace ZennoVex.Models.QuickWalks
{
    public class QuickWalkVm : IdVm, IGroupVm
    {
        private string _title = string.Empty;

        public string Title
        {
            get { return _title; }
            set { _title = value; OnPropertyChanged(); }
        }

        private double _percentComplete;
        public double PercentComplete
        {
            get => _percentComplete;
            set { _percentComplete = value; OnPropertyChanged(); }
        }

        private int _openCount;
        public int OpenCount
        {
            get => _openCount;
            set { _openCount = value; OnPropertyChanged(); OnPropertyChanged(nameof(TasksDetails)); }
        }

        private int _completedCount;
        public int CompletedCount
        {
            get => _completedCount;
            set { _completedCount = value; OnPropertyChanged(); OnPropertyChanged(nameof(TasksDetails)); }
        }

        private int _draftCount;
        public int DraftCount
        {
            get => _draftCount;
            // DraftCount also feeds HasDeferredActions, so that property is re-raised here as
            // well.
            set { _draftCount = value; OnPropertyChanged(); OnPropertyChanged(nameof(TasksDetails)); OnPropertyChanged(nameof(HasDeferredActions)); }
        }

        private int _overdueCount;
        public int OverdueCount
        {
            get => _overdueCount;
            set
            {
                _overdueCount = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(TasksDetails));
                OnPropertyChanged(nameof(OverdueCount));
            }
        }

        private int _readyCount;
        public int ReadyCount
        {
            get => _readyCount;
            set { _readyCount = value; OnPropertyChanged(); OnPropertyChanged(nameof(TasksDetails)); }
        }

        private int _quickTasksCount;
        public int QuickTasksCount
        {
            get => _quickTasksCount;
            set { _quickTasksCount = value; OnPropertyChanged(); OnPropertyChanged(nameof(TasksDetails)); }
        }

        /// <summary>
        /// A new walk starts as Draft. Its GroupKey is therefore 1, placing it under the
        /// YourQuickWalks group until Status changes.
        /// </summary>
        private QuickWalkStatusVm _status = QuickWalkStatusVm.Draft;
        public QuickWalkStatusVm Status
        {
            get { return _status; }
            // Every property computed from Status is re-raised here. A new property derived from
            // Status must be added to this list, or bound views keep showing its old value.
            set
            {
                _status = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsSubmitted));
                OnPropertyChanged(nameof(IsDraft));
                OnPropertyChanged(nameof(IsNotCreated));
                OnPropertyChanged(nameof(GroupName));
                OnPropertyChanged(nameof(GroupKey));
                OnPropertyChanged(nameof(HasDeferredActions));
                OnPropertyChanged(nameof(TasksDetails));
            }
        }

        private string _locationId;
        public string LocationId
        {
            get { return _locationId; }
            set { _locationId = value; OnPropertyChanged(); }
        }

        private LocationVm _location;
        public LocationVm Location
        {
            get { return _location; }
            set { _location = value; OnPropertyChanged(); }
        }

        private UserVm _creator;
        public UserVm Creator
        {
            get { return _creator; }
            set { _creator = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Defaults to the moment the object is constructed until a value is assigned.
        /// </summary>
        private DateTime _createdAt = DateTime.Now;
        public DateTime CreatedAt
        {
            get => _createdAt;
            set { _createdAt = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Walks not yet created show the NAUpper text instead of a date.
        /// </summary>
        public string CreatedText => IsNotCreated ? AppStrings.NAUpper : CreatedAt.ToDateTimeFormat(DateTimeFormatType.DateFormat);

        private DateTime _submittedOn = DateTime.Now;
        public DateTime SubmittedOn
        {
            get => _submittedOn;
            set { _submittedOn = value; OnPropertyChanged(); }
        }

        private bool _isLocal;
        public bool IsLocal
        {
            get { return _isLocal; }
            set { _isLocal = value; OnPropertyChanged(); OnPropertyChanged(nameof(HasDeferredActions)); }
        }

        private ObservableCollection<QuickWalkTaskVm> _quickTasks = new ObservableCollection<QuickWalkTaskVm>();
        public ObservableCollection<QuickWalkTaskVm> QuickTasks
        {
            get => _quickTasks;
            set
            {
                // A null assignment is ignored, so QuickTasks is never null and no change event is
                // raised for it.
                if (value == null) return;
                _quickTasks = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// True when deferred action ids exist, any task is still a draft, or the walk is not yet
        /// created. A null DeferredActionIds counts as having none.
        /// </summary>
        public bool HasDeferredActions => DeferredActionIds?.Any() == true || DraftCount > 0 || IsNotCreated;

        private IList<string> _deferredActionIds;
        public IList<string> DeferredActionIds
        {
            get { return _deferredActionIds; }
            set
            {
                _deferredActionIds = value;
                OnPropertyChanged(nameof(DeferredActionIds));
                OnPropertyChanged(nameof(HasDeferredActions));
            }
        }

        public bool IsSubmitted => Status == QuickWalkStatusVm.Submitted;

        public bool IsDraft => Status == QuickWalkStatusVm.Draft;

        public bool IsNotCreated => Status == QuickWalkStatusVm.NotCreated;

        /// <summary>
        /// True when ToNullableLong yields null for the current Id.
        /// </summary>
        public bool IsNotSentToServer => Id.ToNullableLong() == null;

        public bool IsDeleted { get; set; }

        public RoleLevelVm Role { get; set; }

        public UserVm User { get; set; }

        public bool NotifyRecieverOnTaskAssigned { get; set; }

        public bool NotifyCreatorOnTaskCompleted { get; set; }

        public bool AutoNudge { get; set; }

        public long AutoNudgeDays { get; set; }

        public bool NotifyOwnerIfOverdue { get; set; }

        public bool NotifyOwnerOnDistribution { get; set; }

        public bool NotifyReceiverOnDistribution { get; set; }


        public string TasksDetails
        {
            get
            {
                // The count is followed by the singular Task string only when it is exactly 1 (0
                // uses Tasks), then by a space that precedes the parenthesis.
                string taskCountText = $"{QuickTasksCount} {(QuickTasksCount == 1 ? AppStrings.Task : AppStrings.Tasks)} ";
                if (QuickTasksCount > 0)
                {
                    List<string> taskDetails = new List<string>();
                    // Draft and NotCreated walks report ready and draft tasks. Every other status
                    // reports open, complete and overdue tasks.
                    if (Status == QuickWalkStatusVm.Draft || Status == QuickWalkStatusVm.NotCreated)
                    {
                        if (ReadyCount > 0)
                        {
                            taskDetails.Add($"{ReadyCount} {AppStrings.Ready.ToLower()}");
                        }
                        if (DraftCount > 0)
                        {
                            taskDetails.Add($"{DraftCount} {(DraftCount == 1 ? AppStrings.Draft.ToLower() : AppStrings.Drafts.ToLower())}");
                        }
                    }
                    else
                    {
                        if (OverdueCount > 0 || OpenCount > 0)
                        {
                            // Overdue tasks are counted as open too: OpenCount 2 and OverdueCount
                            // 1 show 3 open.
                            taskDetails.Add($"{OpenCount + OverdueCount} {AppStrings.Open.ToLower()}");
                        }
                        if (CompletedCount > 0)
                        {
                            taskDetails.Add($"{CompletedCount} {AppStrings.Complete.ToLower()}");
                        }
                        if (OverdueCount > 0)
                        {
                            // The empty entry makes the join end in ", ", so TasksOverdueInfo can
                            // follow directly after it.
                            taskDetails.Add("");
                        }
                    }

                    // Example: 5 tasks, a submitted walk, OpenCount 2, OverdueCount 1 and
                    // CompletedCount 2 give "5 Tasks (3 open, 2 complete, " using the lower-cased
                    // resource words. With no qualifying counts the result is "5 Tasks ()".
                    taskCountText += $"({string.Join(", ", taskDetails)}";

                    // The parenthesis stays open when tasks are overdue, because TasksOverdueInfo
                    // supplies the closing one.
                    if (OverdueCount == 0)
                        taskCountText += ")";
                }

                return taskCountText;
            }
        }

        /// <summary>
        /// Empty when nothing is overdue. Otherwise it holds the count, the lower-cased Overdue
        /// string and the closing parenthesis that TasksDetails left out, such as "1 overdue)".
        /// </summary>
        public string TasksOverdueInfo =>
            OverdueCount <= 0 ? "" : $"{OverdueCount} {AppStrings.Overdue.ToLower()})";

        /// <summary>
        /// Walks not yet created get key 0 and all others get 1, which splits the list into two
        /// groups. Assigned values are discarded.
        /// </summary>
        public int GroupKey
        {
            get => IsNotCreated ? 0 : 1;
            set { }
        }
        /// <summary>
        /// Title for the group chosen by GroupKey. The setter discards values, so the name always
        /// follows Status.
        /// </summary>
        public string GroupName
        {
            get => IsNotCreated ? AppStrings.NotCreated : AppStrings.YourQuickWalks;
            set { }
        }
    }
}
