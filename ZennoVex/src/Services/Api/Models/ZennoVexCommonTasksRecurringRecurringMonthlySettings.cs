namespace ZennoVex.Services.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections.Generic;

    /// <summary>
    /// monthly
    /// </summary>
    public class ZennoVexCommonTasksRecurringRecurringMonthlySettings
    {
        /// <summary>
        /// Initializes a new instance of the
        /// ZennoVexCommonTasksRecurringRecurringMonthlySettings class.
        /// </summary>
        public ZennoVexCommonTasksRecurringRecurringMonthlySettings()
        {
        }

        /// <summary>
        /// Initializes a new instance of the
        /// ZennoVexCommonTasksRecurringRecurringMonthlySettings class.
        /// </summary>
        /// <param name="every">Every</param>
        /// <param name="on">On</param>
        public ZennoVexCommonTasksRecurringRecurringMonthlySettings(int? every = default(int?), System.Collections.Generic.IList<ZennoVexCommonTasksRecurringMonthlyRepeatSettings> on = default(System.Collections.Generic.IList<ZennoVexCommonTasksRecurringMonthlyRepeatSettings>))
        {
            // Every is an int here, but the matching field in the preview type is a string, so the
            // two cannot be assigned to each other directly.
            Every = every;
            // On keeps the caller's list instance; a null list and an empty list serialize
            // differently.
            On = on;
        }

        /// <summary>
        /// Get: Every
        /// </summary>
        [JsonProperty(PropertyName = "every")]
        public int? Every { get; set; }

        /// <summary>
        /// Get: On
        /// </summary>
        [JsonProperty(PropertyName = "on")]
        public System.Collections.Generic.IList<ZennoVexCommonTasksRecurringMonthlyRepeatSettings> On { get; set; }
    }

}
