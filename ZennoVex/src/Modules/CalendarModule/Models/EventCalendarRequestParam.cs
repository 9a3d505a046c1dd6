/*
 * Optional filters for a calendar request, each one nullable.
 */
using System;

namespace ZennoVex.Modules.CalendarModule.Models
{
    public class EventCalendarRequestParam
    {
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
        public long? Location { get; set; }
        public long? Role { get; set; }
        public long? Assignee { get; set; }
        public long? Department { get; set; }
        public bool? OnlyReporting { get; set; }
        /// <summary>
        /// ShowType starts at 0 rather than null, unlike the other filters.
        /// </summary>
        public int? ShowType { get; set; } = 0;
        public int? Priority { get; set; }
        public long? TypeId { get; set; }
        public string ViewType { get; set; }
    }
}
