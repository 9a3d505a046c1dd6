using System;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.App.Models.Calendar
{
    /// <summary>
    /// Calendar search options, defaulting to the current month.
    /// </summary>
    public class CalendarOptions : ElasticOptions<CalendarFacet>
    {
        /// <summary>
        /// The range starts on day 1 of the current month, read once when the object is created.
        /// </summary>
        public DateTime StartDate { get; set; } = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);

        /// <summary>
        /// The range ends on the last day of the month, at midnight. For February 2024 that is the
        /// 29th, 00:00, so times later that day fall outside.
        /// </summary>
        public DateTime EndDate { get; set; } = new DateTime(DateTime.Now.Year, DateTime.Now.Month,
            DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month));

        public string ActiveTaskViewId { get; set; }
    }
}
