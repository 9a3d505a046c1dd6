namespace ZennoVex.Services.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    /// <summary>
    /// planning
    /// </summary>
    public class ZennoVexCommonTasksRecurringRecurringPlanningSettings
    {
        /// <summary>
        /// Initializes a new instance of the
        /// ZennoVexCommonTasksRecurringRecurringPlanningSettings class.
        /// </summary>
        public ZennoVexCommonTasksRecurringRecurringPlanningSettings()
        {
        }

        /// <summary>
        /// Initializes a new instance of the
        /// ZennoVexCommonTasksRecurringRecurringPlanningSettings class.
        /// </summary>
        /// <param name="scheduleDistributionNumber">Schedule Distribution
        /// Number</param>
        public ZennoVexCommonTasksRecurringRecurringPlanningSettings(int? scheduleDistributionNumber = default(int?))
        {
            // ScheduleDistributionNumber is a nullable int with no range check; null means it was
            // not sent.
            ScheduleDistributionNumber = scheduleDistributionNumber;
        }

        /// <summary>
        /// Get: Schedule Distribution Number
        /// </summary>
        [JsonProperty(PropertyName = "scheduleDistributionNumber")]
        public int? ScheduleDistributionNumber { get; set; }
    }

}
