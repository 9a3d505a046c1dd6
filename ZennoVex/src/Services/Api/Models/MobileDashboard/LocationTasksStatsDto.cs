using Newtonsoft.Json;
using System;

namespace ZennoVex.Services.Api.Models.MobileDashboard
{
    /// <summary>
    /// Counts are nullable, so a missing count stays null instead of 0; check for null before doing
    /// sums.
    /// </summary>
    public class LocationTasksStatsDto
    {
        /// <summary>
        ///   Overdue tasks Count
        /// </summary>
        [JsonProperty(PropertyName = "overdueCount")]
        public Int32? OverdueCount { get; set; }

        /// <summary>
        ///   Incompleted tasks due today Count
        /// </summary>
        [JsonProperty(PropertyName = "incompleteDueTodayCount")]
        public Int32? IncompleteDueTodayCount { get; set; }

        /// <summary>
        ///   Incompleted tasks in this week Count
        /// </summary>
        [JsonProperty(PropertyName = "incompleteDueThisWeekCount")]
        public Int32? IncompleteDueThisWeekCount { get; set; }
    }
}
