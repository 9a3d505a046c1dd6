using System;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.MobileDashboard
{
    /// <summary>
    /// Same nullable counts as the other stats types.
    /// </summary>
    public class TasksStatsDto
    {
        /// <summary>
        /// Overdue tasks Count
        /// </summary>
        [JsonProperty(PropertyName = "overdueCount")]
        public Int32? OverdueCount { get; set; }
        /// <summary>
        /// Incompleted tasks due today Count
        /// </summary>
        [JsonProperty(PropertyName = "incompleteDueTodayCount")]
        public Int32? IncompleteDueTodayCount { get; set; }
        /// <summary>
        /// Incompleted tasks in this week Count
        /// </summary>
        [JsonProperty(PropertyName = "incompleteDueThisWeekCount")]
        public Int32? IncompleteDueThisWeekCount { get; set; }

    }
}
