using System;
using ZennoVex.Models.Common;
using ZennoVex.Resources;
using ZennoVex.Helpers;

namespace ZennoVex.Models.ActivityFeed
{
    /// <summary>
    /// Class for mobile use of the activity feed item returned from the ZennoVex service
    /// </summary>
    /// <code>ActivityFeedItemVm</code> objects are returned by the ZennoVex service and the properties are
    /// entirely determined through JSON deserialization.
    public class ActivityFeedItemVm : IdVm
    {
        /// <summary>
        /// Defaults to the local time at construction, so an item whose JSON carries no creation
        /// time reads as "one minute ago" until it is set.
        /// </summary>
        private DateTime _createdAt = DateTime.Now;
        private UserVm _createdBy;
        private UserVm _receiver;
        private bool _isRead;

        /// <summary>
        /// Drives which message template NotificationText picks; values not handled there give an
        /// empty notification text.
        /// </summary>
        public ActivityTypes ActivityType { get; set; }

        /// <summary>
        /// The <see cref="DateTime"/> when the activity was created
        /// </summary>
        public DateTime CreatedAt
        {
            get { return _createdAt; }
            set
            {
                _createdAt = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The <see cref="UserVm"/> who caused this activity
        /// </summary>
        public UserVm CreatedBy
        {
            get => _createdBy;
            set
            {
                _createdBy = value;
                OnPropertyChanged();
            }
        }

        public UserVm Receiver
        {
            get => _receiver;
            set
            {
                _receiver = value;
                OnPropertyChanged();
            }
        }

        public bool IsRead
        {
            get => _isRead;
            set
            {
                _isRead = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The id of the activity that this item relates to
        /// </summary>
        /// <code>ActivityId</code> has different meaning depending on activity types. For example: <br/>
        /// For tasks types it would be the TaskDistributionId or CorporateTaskId <br/>
        /// For event types it would be theReceiveId <br/>
        /// For articles it would be the ArticleId <br/>
        public long ActivityId { get; set; }

        /// <summary>
        /// Title of the task if item is a task activity
        /// </summary>
        public string Title { get; set; } = string.Empty;

        /// <summary>
        /// Description of an event or additional description OF the task.
        /// </summary>
        public string Description { get; set; } = string.Empty;

        /// <summary>
        /// Flag indicating if this notification is is regarding a critical task.
        /// </summary>
        public bool IsTaskCritical { get; set; }

        /// <summary>
        /// Notification text to be displayed in the notification list
        /// </summary>
        /// Placeholders in the notification text are as follows:<br/>
        /// {0} = The full name of the user who created the activity<br/>
        /// {1} = The title of the task, event or article
        /// {2} = The Id of the corporate task, distribution, receive event or article
        public string NotificationText
        {
            // Any exception while building the text, such as a null CreatedBy on every branch that
            // reads its Name, yields an empty string instead of a crash in the list.
            get
            {
                try
                {
                    switch (ActivityType)
                    {
                        // Quick and distributed task assignments share one template, so both
                        // render the same wording.
                        case ActivityTypes.QuickTaskAssigned:
                        case ActivityTypes.DistributedTaskAssigned:
                            return StringHelper.Format(AppStrings.ActivityTextQuickTaskAssigned, CreatedBy.Name, Title, ActivityId);
                        case ActivityTypes.QuickTaskCompleted:
                            return StringHelper.Format(AppStrings.ActivityTextQuickTaskCompleted, CreatedBy.Name, Title, ActivityId);
                        case ActivityTypes.QuickTaskCommentPosted:
                            return StringHelper.Format(AppStrings.ActivityTextCommentPostedQuickTask, CreatedBy.Name, Title, ActivityId);
                        // All four reopen types use the quick task reopened template; adding a
                        // distinct message for one means splitting this group.
                        case ActivityTypes.DistributedTaskReopened:
                        case ActivityTypes.CorporateTaskReopened:
                        case ActivityTypes.QuickTaskReopened:
                        case ActivityTypes.CorporateQuickTaskReopened:
                            return StringHelper.Format(AppStrings.ActivityTextQuickTaskReopened, CreatedBy.Name, Title, ActivityId);
                        case ActivityTypes.DistributedTaskCommentPosted:
                            return StringHelper.Format(AppStrings.ActivityTextCommentPostedDistributedTask, CreatedBy.Name, Title, ActivityId);
                        case ActivityTypes.TaskDistributedOwner:
                            return StringHelper.Format(AppStrings.ActivityTextTaskDistributionOwner, CreatedBy.Name, Title, ActivityId);
                        case ActivityTypes.TaskDistributedReceiver:
                            // A critical distribution omits the creator, so its template gets only
                            // the title as {0} and the id as {1}, unlike every other branch.
                            if (IsTaskCritical)
                            {
                                return StringHelper.Format(AppStrings.ActivityTextCriticalTaskDistributed, Title, ActivityId);
                            }
                            return StringHelper.Format(AppStrings.ActivityTextTaskDistributionReceiver, CreatedBy.Name, Title, ActivityId);

                        // Event, article and document messages pass Description as the third
                        // argument where task messages pass ActivityId, so their templates must
                        // treat {2} accordingly.
                        case ActivityTypes.CalendarEventCreated:
                            return StringHelper.Format(AppStrings.ActivityTextCalendarEventCreated, CreatedBy.Name, Title, Description);

                        case ActivityTypes.ArticleCreated:
                            return StringHelper.Format(AppStrings.ActivityTextArticleCreated, CreatedBy.Name, Title, Description);

                        case ActivityTypes.ArticleEdited:
                            return StringHelper.Format(AppStrings.ActivityTextArticleUpdated, CreatedBy.Name, Title, Description);

                        case ActivityTypes.NudgeReceivers:
                            return StringHelper.Format(AppStrings.ActivityTextTaskNudgeReminder, CreatedBy.Name, Title, ActivityId);

                        case ActivityTypes.TaskIsOverdue:
                            return StringHelper.Format(AppStrings.ActivityTextTaskIsOverdue, CreatedBy.Name, Title, ActivityId);

                        case ActivityTypes.DocumentCreated:
                            return StringHelper.Format(AppStrings.ActivityTextDocumentCreated, CreatedBy.Name, Title, Description);

                        case ActivityTypes.DocumentEdited:
                            return StringHelper.Format(AppStrings.ActivityTextDocumentUpdated, CreatedBy.Name, Title, Description);

                        case ActivityTypes.NewsArticleCreated:
                            return StringHelper.Format(AppStrings.ActivityTextNewsArticleCreated, CreatedBy.Name, Title, Description);

                        case ActivityTypes.NewsArticleEdited:
                            return StringHelper.Format(AppStrings.ActivityTextNewsArticleUpdated, CreatedBy.Name, Title, Description);

                        // Only two arguments are supplied, so the template must not reference {2}.
                        case ActivityTypes.TaskDistributionFailed:
                            return StringHelper.Format(AppStrings.ActivityTextTaskDistributionFailed, CreatedBy.Name, Title);

                        default:
                            return string.Empty;
                    }
                }
                catch
                {
                    return string.Empty;
                }
            }
        }

        public string TimeStamp
        {
            get
            {
                // Both values are local time; a CreatedAt parsed as UTC would shift every result
                // by the device offset.
                TimeSpan ts = DateTime.Now.Subtract(CreatedAt);

                // Anything under two minutes, including a future CreatedAt giving a negative span,
                // shows as one minute ago.
                if (ts.TotalMinutes < 2) // 2 minute
                {
                    return AppStrings.OneMinuteAgo;
                }
                if (ts.TotalHours < 1) // Less then an hour
                {
                    // Minutes is the component, not the total; for a span of 45 minutes 30 seconds
                    // this shows 45.
                    return StringHelper.Format(AppStrings.NumberMinutesAgo, ts.Minutes);
                }
                if (ts.TotalHours < 2) // One hour
                {
                    return AppStrings.OneHourAgo;
                }
                // Days is the whole-day component, so this covers 2 hours up to just under 24
                // hours; for 5 hours 10 minutes Hours gives 5.
                if (ts.Days < 1) //Less then a day but more then one hour
                {
                    return StringHelper.Format(AppStrings.NumberHoursAgo, ts.Hours);
                }
                if (ts.Days < 2) // One day
                {
                    return AppStrings.OneDayAgo;
                }
                // Two days or more shows the whole day count, for example 3 days 20 hours gives
                // "3" followed by the lowercased DaysAgo text.
                return $"{ts.Days} {AppStrings.DaysAgo.ToLower()}";
            }
        }
    }
}
