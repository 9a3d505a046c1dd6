using Newtonsoft.Json;
using System;

namespace ZennoVex.Services.Api.Models.MobileDashboard
{
    /// <summary>
    /// Same shape as LocationTasksStatsDto. Null means the server sent no value.
    /// </summary>
    public class ReportingLocationsStatsDto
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
