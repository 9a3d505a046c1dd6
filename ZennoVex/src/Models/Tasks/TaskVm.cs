using System;
using System.Collections.Generic;
using System.Linq;
using Splat;
using Xamarin.Forms;
using ZennoVex.Models.Common;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Resources;
using ZennoVex.Services.App.Services.UserProfiles;

namespace ZennoVex.Models.Tasks
{
    /// <summary>
    /// Represent the task view model.
    /// </summary>
    /// <typeparam name="TEnum">Task status type</typeparam>
    public class TaskVm<TEnum> : IdVm, IGenericTaskVm<TEnum>, ITaskVm, IDeferrableVm, IStatusConvertible, IStatusHolder<TEnum>
    {
        /// <summary>
        /// Stores value of <see cref="Status"/> property.
        /// </summary>
        protected TEnum _status;

        /// <summary>
        /// Stores value of <see cref="Title"/> property.
        /// </summary>
        private string _title = string.Empty;

        /// <summary>
        /// Stores value of <see cref="ScreenTitle"/> property.
        /// </summary>
        private string _screenTitle = string.Empty;

        /// <summary>
        /// Defaults make a new task start now and be due today, with no due time.
        /// </summary>
        private PriorityVm _priority = PriorityVm.Normal;
        private DateTime? _startDate = DateTime.Now;
        private DateTime? _dueDate = DateTime.Today;
        private TimeSpan? _dueTime = null;
        private UserVm _creator;
        private UserVm _assignedUser;
        private RoleLevelVm _assignedRole;
        private bool _isLocal;
        private string _description = string.Empty;
        private IList<string> _deferredActionIds;

        /// <summary>
        /// Gets or sets a value indicating the task status.
        /// </summary>
        public virtual TEnum Status
        {
            get => _status;
            set
            {
                // Raises a refresh for every property, then names the status members explicitly as
                // well.
                _status = value;
                OnAllPropertiesChanged();
                OnPropertyChanged(nameof(StatusIcon));
                OnPropertyChanged(nameof(StatusLabel));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the task status as number.
        /// </summary>
        public int StatusInt { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the task is overdue or not.
        /// </summary>
        public bool IsOverdue { get; set; }

        /// <summary>
        /// Gets a value indicating the resource name of the image used for the task status on all users and pages.
        /// </summary>
        public virtual ImageSource StatusIcon => (_status as Enum)?.GetImageSource(DueDate, IsLocal, DueTime.HasValue, IsOverdue);

        /// <summary>
        /// Gets a value indicating the task status label used for the user.
        /// </summary>
        public virtual string StatusLabel => (_status as Enum)?.GetStatusLabel(DueDate, IsLocal, DueTime.HasValue, IsOverdue);

        /// <summary>
        /// Gets or sets a value indicating the task title.
        /// </summary>
        public virtual string Title
        {
            get => _title;
            set
            {
                _title = value;
                OnPropertyChanged(nameof(Title));
                OnPropertyChanged(nameof(AccessibilityTitleText));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the task view model title used for display.
        /// </summary>
        public string ScreenTitle
        {
            // Falls back to Title when no screen title is set or when it is whitespace.
            get => string.IsNullOrWhiteSpace(_screenTitle) ? Title : _screenTitle;
            set
            {
                _screenTitle = value;
                OnPropertyChanged(nameof(ScreenTitle));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the task priority
        /// </summary>
        public PriorityVm Priority
        {
            get => _priority;
            set
            {
                _priority = value;
                OnPropertyChanged(nameof(Priority));
                // Priority feeds the critical part of the base accessibility title.
                OnPropertyChanged(nameof(AccessibilityTitleText));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the task start date.
        /// </summary>
        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                _startDate = value;
                OnPropertyChanged(nameof(StartDate));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the task due date.
        /// </summary>       
        public DateTime? DueDate
        {
            get => _dueDate;
            set
            {
                // Due date affects status, remaining text and overdue captions, so all properties
                // are refreshed.
                _dueDate = value;
                OnAllPropertiesChanged();
                OnPropertyChanged(nameof(StatusIcon));
                OnPropertyChanged(nameof(StatusLabel));
            }
        }

        public TimeSpan? DueTime
        {
            get => _dueTime;
            set
            {
                _dueTime = value;
                OnAllPropertiesChanged();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the time used for tasks due dates or not.
        /// </summary>
        public bool IsTimeDueAvailable => Locator.Current.GetService<IUserProfileService>().Settings.UserSettings.AllowTimeBasedTasks;

        /// <summary>
        /// Gets a value indicating the due date and time the string value (if applicable).
        /// </summary>
        public string DueDateString => IsTimeDueAvailable && DueTime != null && DueDate != null ? StringHelper.Format(AppStrings.DateAtTime, DueDate.ToDateTimeFormat(DateTimeFormatType.DateFormat), new DateTime(DueTime.Value.Ticks).ToTimeFormat()) : (IsTimeDueAvailable && DueDate != null ? DueDate.ToDateTimeFormat(DateTimeFormatType.DateFormat) : DueDate.ToDateTimeFormatOrNoDate(DateTimeFormatType.DateFormat));

        /// <summary>
        /// Gets a value indicating the due date remaining text (Like 'In 5 Minutes'/'Today'/'23 Days Left').
        /// </summary>
        public string DueDateRemainingText
        {
            get
            {
                // Chooses by the IsOverdue flag rather than by the clock, so a task past due but
                // not flagged still shows the remaining-time text.
                if (DueDate == null)
                {
                    return AppStrings.NoDueDate;
                }
                else if (IsOverdue)
                {
                    return TimeAgoText();
                }
                else
                {
                    return InTimeText();
                }
            }
        }

        /// <summary>
        /// Gets a value indicating the due date and time separated by comma.
        /// Including time ago string for overdue tasks.
        /// </summary>
        public string DueDateStringWithTimeAgo => IsDuePassed ? DueDateString + " (" + TimeAgoText() + ")" : DueDateString;

        /// <summary>
        /// Gets a value indicating whether the due date is passed or not.
        /// </summary>
        public bool IsDueDatePassed => DueDate is DateTime dueDate && dueDate.IsDayPassed();

        /// <summary>
        /// Gets a value indicating the due date and time is passed or not.
        /// </summary>
        public bool IsDuePassed => DueDate is DateTime dueDate && dueDate.IsPassed();

        /// <summary>
        /// Gets a value indicating the due date in textual format based on days passed.
        /// Example: 12.12.1111 (32 Days Passed).
        /// </summary>
        public string DueDatePassed
        {
            get
            {
                if (DueDate == null)
                {
                    return AppStrings.NoDate;
                }
                else if (DueDate.Value.IsDayPassed())
                {
                    // The absolute value keeps the count positive; exactly one day selects the
                    // singular word.
                    var dayText = (int)Math.Abs(DueDate.Value.GetDaysPassed()) == 1 ? AppStrings.DayAgo : AppStrings.DaysAgo;
                    return DueDate.Value.ToDateTimeFormat(DateTimeFormatType.DateFormat) + string.Format(" ({0} {1})", Math.Abs(DueDate.Value.GetDaysPassed()), dayText.ToLower());
                }
                else
                {
                    return DueDate.Value.ToDateTimeFormat(DateTimeFormatType.DateFormat);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the task description.
        /// </summary>
        public string Description
        {
            get => _description;
            set
            {
                _description = value;
                OnPropertyChanged(nameof(Description));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the task creator user model.
        /// </summary>
        public UserVm Creator
        {
            get => _creator;
            set
            {
                _creator = value;
                OnPropertyChanged(nameof(Creator));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the task assigned user.
        /// </summary>
        public virtual UserVm AssignedUser
        {
            get => _assignedUser;
            set
            {
                _assignedUser = value;
                OnPropertyChanged(nameof(AssignedUser));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the task assigned user role.
        /// </summary>
        public virtual RoleLevelVm AssignedRole
        {
            get => _assignedRole;
            set
            {
                _assignedRole = value;
                OnPropertyChanged(nameof(AssignedRole));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the task state. Whether it's offline loaded or not.
        /// </summary>
        public bool IsLocal
        {
            get => _isLocal;
            set
            {
                _isLocal = value;
                // Local state changes the status icon and label, so everything is refreshed.
                OnAllPropertiesChanged();
                OnPropertyChanged(nameof(StatusIcon));
                OnPropertyChanged(nameof(StatusLabel));
            }
        }

        /// <summary>
        /// Gets a value indicating whether the deferred action ids is not null and not empty
        /// </summary>
        public bool HasDeferredActions => DeferredActionIds?.Any() == true;

        /// <summary>
        /// Gets a value indicating the deferred action ids list for the task.
        /// </summary>
        public IList<string> DeferredActionIds
        {
            get => _deferredActionIds;
            set
            {
                _deferredActionIds = value;
                OnPropertyChanged(nameof(DeferredActionIds));
                OnPropertyChanged(nameof(HasDeferredActions));
                OnPropertyChanged(nameof(AccessibilityTitleText));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the task deferred pre disturbution id.
        /// Store unique idintifier until the actual stored task id is created. 
        /// </summary>
        public int? TaskPreDistId { get; set; }

        /// <summary>
        /// Gets a value used as AutomationProperties.Name for the title/caption accessibility on the main screens.
        /// Example: New Task For Test 11. Pending. Critical.
        /// </summary>
        public string AccessibilityTitleText =>
            // Task Title
            Title + ". " +
            (HasDeferredActions ? AppStrings.Pending : string.Empty) + ". " +
            (Priority == PriorityVm.Critical ? AppStrings.Critical : string.Empty) +
            ". ";

        /// <summary>
        /// Creates the due date remaining text (Like 'In 5 Minutes'/'Today'/'23 Days Left').
        /// </summary>
        /// <returns>A value indicating the due date remaining text.</returns>
        private string InTimeText()
        {
            if (DueTime != null)
            {
                // Minutes are counted from DueDate alone; DueTime is only the switch. Ceiling
                // rounds up, so 30 seconds left reads as 1 minute.
                var totalMinutes = Math.Ceiling((DueDate.Value - DateTime.Now).TotalMinutes);
                if (totalMinutes < 60)
                {
                    return totalMinutes == 1 ? AppStrings.OneMinuteLeft : StringHelper.Format(AppStrings.NumberMinutesLeft, totalMinutes);
                }

                var totalHours = Math.Ceiling((DueDate.Value - DateTime.Now).TotalHours);
                if (totalHours < 24)
                {
                    return totalHours == 1 ? AppStrings.OneHourLeft : StringHelper.Format(AppStrings.NumberHoursLeft, totalHours);
                }
            }

            // Only reached when DueDate is set; DueDateRemainingText checks it before calling.
            var days = (int)Math.Abs(DueDate.Value.GetDaysPassed());

            // Zero days reads as "Today" and one day as the single-day text.
            if (days == 0)
            {
                return AppStrings.Today;
            }
            else if (days == 1)
            {
                return AppStrings.InOneDay;
            }
            else
            {
                return StringHelper.Format(AppStrings.CountDaysLeft, days);
            }
        }

        /// <summary>
        /// Creates the due date passed text (Like '1 Min'/'2 Hours'/'5 Days Ago').
        /// </summary>
        /// <returns>A value indicating the due date passed text.</returns>
        private string TimeAgoText()
        {
            if (DueTime != null)
            {
                // Mirror of InTimeText for the past: 61 minutes late has a ceiling of 2 hours, so
                // it reads "2 hours ago".
                var totalMinutes = Math.Ceiling((DateTime.Now - DueDate.Value).TotalMinutes);
                if (totalMinutes < 60)
                {
                    return totalMinutes == 1 ? AppStrings.OneMinuteAgo : StringHelper.Format(AppStrings.NumberMinutesAgo, totalMinutes);
                }

                var totalHours = Math.Ceiling((DateTime.Now - DueDate.Value).TotalHours);
                if (totalHours < 24)
                {
                    return totalHours == 1 ? AppStrings.OneHourAgo : StringHelper.Format(AppStrings.NumberHoursAgo, totalHours);
                }
            }

            // Zero days back also reads as "Today".
            var days = (int)Math.Abs(DueDate.Value.GetDaysPassed());

            if (days == 0)
            {
                return AppStrings.Today;
            }
            else if (days == 1)
            {
                return AppStrings.OneDayAgo;
            }
            else
            {
                return StringHelper.Format(AppStrings.CountDaysAgo, days);
            }
        }
    }
}
