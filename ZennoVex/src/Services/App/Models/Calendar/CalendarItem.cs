/*
 * Calendar entry whose event, task and entity types each exist twice, as text and as an enum, kept
 * in step by their setters. The remaining properties are plain flags, names and counts.
 */
using System;
using ZennoVex.Extensions;
using ZennoVex.Services.App.Models.Tasks;

namespace ZennoVex.Services.App.Models.Calendar
{
    public class CalendarItem : Entity
    {
        /// <summary>
        /// Backing fields for the three text/enum pairs; only the setters below write them, so both
        /// halves of a pair change together.
        /// </summary>
        private string _eventTypeStr;
        private CalendarEventTypes _eventType;
        private string _taskTypeStr;
        private string _entityTypeStr;
        private CalendarEntityTypes _entityType;
        private TaskTypes _taskType;

        public string Title { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }

        /// <summary>
        /// Setting the text converts it and assigns through EventType, whose setter writes back the
        /// enum name. The stored text therefore ends as the converted value's name rather than the
        /// raw input, and whichever half is set last wins.
        /// </summary>
        public string EventTypeStr
        {
            get => _eventTypeStr;
            set
            {
                _eventTypeStr = value;
                EventType = _eventTypeStr.ConvertToEnum<CalendarEventTypes>();
            }
        }

        /// <summary>
        /// Writing the enum rewrites EventTypeStr to the enum's name, so the text never lags
        /// behind.
        /// </summary>
        public CalendarEventTypes EventType
        {
            get => _eventType;
            set
            {
                _eventType = value;
                _eventTypeStr = _eventType.ToString();
            }
        }

        /// <summary>
        /// Same round trip as EventTypeStr: the text is converted, then replaced by TaskType's
        /// name.
        /// </summary>
        public string TaskTypeStr
        {
            get => _taskTypeStr;
            set
            {
                _taskTypeStr = value;
                TaskType = _taskTypeStr.ConvertToEnum<TaskTypes>();
            }
        }

        /// <summary>
        /// Same round trip for the entity type; the raw input is kept only when it already equals
        /// the enum name.
        /// </summary>
        public string EntityTypeStr
        {
            get => _entityTypeStr;
            set
            {
                _entityTypeStr = value;
                EntityType = _entityTypeStr.ConvertToEnum<CalendarEntityTypes>();
            }
        }

        public CalendarEntityTypes EntityType
        {
            get => _entityType;
            set
            {
                _entityType = value;
                _entityTypeStr = _entityType.ToString();
            }
        }

        public TaskTypes TaskType
        {
            get => _taskType;
            set
            {
                _taskType = value;
                _taskTypeStr = _taskType.ToString();
            }
        }

        public bool IsCorporate { get; set; }
        public bool IsIndividual { get; set; }
        public bool IsOverdue { get; set; }
        public bool IsClosed { get; set; }
        public bool IsComplete { get; set; }
        public bool IsFlagged { get; set; }
        public bool IsRead { get; set; }
        public string AssignedUserName { get; set; }
        public string AssignedRoleName { get; set; }
        public int ViewsCount { get; set; }
        public string LastViewedBy { get; set; }
    }
}
