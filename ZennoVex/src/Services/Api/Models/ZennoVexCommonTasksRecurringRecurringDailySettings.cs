namespace ZennoVex.Services.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    /// <summary>
    /// daily
    /// </summary>
    public class ZennoVexCommonTasksRecurringRecurringDailySettings
    {
        /// <summary>
        /// Initializes a new instance of the
        /// ZennoVexCommonTasksRecurringRecurringDailySettings class.
        /// </summary>
        public ZennoVexCommonTasksRecurringRecurringDailySettings()
        {
        }

        /// <summary>
        /// Initializes a new instance of the
        /// ZennoVexCommonTasksRecurringRecurringDailySettings class.
        /// </summary>
        /// <param name="every">Every</param>
        public ZennoVexCommonTasksRecurringRecurringDailySettings(int? every = default(int?))
        {
            // Every is a nullable int with no range check, so zero, negative or missing values
            // pass through unchanged.
            Every = every;
        }

        /// <summary>
        /// Get: Every
        /// </summary>
        [JsonProperty(PropertyName = "every")]
        public int? Every { get; set; }
    }

}
