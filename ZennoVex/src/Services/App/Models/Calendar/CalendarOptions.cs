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
        /// The range ends on the last day of the month, at its final tick. For February 2024 that is the
        /// 29th, 23:59:59.9999999, so the whole day falls inside.
        /// </summary>
        public DateTime EndDate { get; set; } = new DateTime(DateTime.Now.Year, DateTime.Now.Month,
            DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month)).AddDays(1).AddTicks(-1);

        public string ActiveTaskViewId { get; set; }
    }
}
