namespace ZennoVex.Services.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections.Generic;

    /// <summary>
    /// preview
    /// </summary>
    public class ZennoVexCommonTasksRecurringRecurringPreview
    {
        /// <summary>
        /// Initializes a new instance of the
        /// ZennoVexCommonTasksRecurringRecurringPreview class.
        /// </summary>
        public ZennoVexCommonTasksRecurringRecurringPreview()
        {
        }

        /// <summary>
        /// Initializes a new instance of the
        /// ZennoVexCommonTasksRecurringRecurringPreview class.
        /// </summary>
        /// <param name="frequency">Id</param>
        /// <param name="next">Next Due Date</param>
        /// <param name="stop">Stop</param>
        /// <param name="every">Id</param>
        /// <param name="on">Id</param>
        public ZennoVexCommonTasksRecurringRecurringPreview(string frequency = default(string), string next = default(string), string stop = default(string), string every = default(string), System.Collections.Generic.IList<string> on = default(System.Collections.Generic.IList<string>))
        {
            // Every field in the preview, including Next and Stop, is text rather than a date or
            // number, so it is shown as sent and not used in date arithmetic.
            Frequency = frequency;
            Next = next;
            Stop = stop;
            Every = every;
            // On is a list of strings and keeps the caller's instance.
            On = on;
        }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "frequency")]
        public string Frequency { get; set; }

        /// <summary>
        /// Get: Next Due Date
        /// </summary>
        [JsonProperty(PropertyName = "next")]
        public string Next { get; set; }

        /// <summary>
        /// Get: Stop
        /// </summary>
        [JsonProperty(PropertyName = "stop")]
        public string Stop { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "every")]
        public string Every { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "on")]
        public System.Collections.Generic.IList<string> On { get; set; }
    }

}
