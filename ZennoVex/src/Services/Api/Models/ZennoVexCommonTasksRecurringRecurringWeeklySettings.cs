namespace ZennoVex.Services.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections.Generic;

    /// <summary>
    /// weekly
    /// </summary>
    public class ZennoVexCommonTasksRecurringRecurringWeeklySettings
    {
        /// <summary>
        /// Initializes a new instance of the
        /// ZennoVexCommonTasksRecurringRecurringWeeklySettings class.
        /// </summary>
        public ZennoVexCommonTasksRecurringRecurringWeeklySettings()
        {
        }

        /// <summary>
        /// Initializes a new instance of the
        /// ZennoVexCommonTasksRecurringRecurringWeeklySettings class.
        /// </summary>
        /// <param name="every">Every</param>
        /// <param name="on">On</param>
        public ZennoVexCommonTasksRecurringRecurringWeeklySettings(int? every = default(int?), System.Collections.Generic.IList<string> on = default(System.Collections.Generic.IList<string>))
        {
            // Every is a nullable int and On is a list of day strings kept as the caller's
            // instance, neither of them checked.
            Every = every;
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
        public System.Collections.Generic.IList<string> On { get; set; }
    }

}
