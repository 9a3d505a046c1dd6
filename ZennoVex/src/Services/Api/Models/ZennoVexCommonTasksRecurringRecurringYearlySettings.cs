namespace ZennoVex.Services.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections.Generic;

    /// <summary>
    /// yearly
    /// </summary>
    public class ZennoVexCommonTasksRecurringRecurringYearlySettings
    {
        /// <summary>
        /// Initializes a new instance of the
        /// ZennoVexCommonTasksRecurringRecurringYearlySettings class.
        /// </summary>
        public ZennoVexCommonTasksRecurringRecurringYearlySettings()
        {
        }

        /// <summary>
        /// Initializes a new instance of the
        /// ZennoVexCommonTasksRecurringRecurringYearlySettings class.
        /// </summary>
        /// <param name="every">Every</param>
        /// <param name="on">On</param>
        public ZennoVexCommonTasksRecurringRecurringYearlySettings(int? every = default(int?), System.Collections.Generic.IList<ZennoVexCommonTasksRecurringYearlyRepeatSettings> on = default(System.Collections.Generic.IList<ZennoVexCommonTasksRecurringYearlyRepeatSettings>))
        {
            // Each entry in On is a separate repeat item; the list can be null, empty or hold
            // duplicates.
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
        public System.Collections.Generic.IList<ZennoVexCommonTasksRecurringYearlyRepeatSettings> On { get; set; }
    }

}
