namespace ZennoVex.Services.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System;

    /// <summary>
    /// start Stop Settings
    /// </summary>
    public class ZennoVexCommonTasksRecurringRecurringStartStopSettings
    {
        /// <summary>
        /// Initializes a new instance of the
        /// ZennoVexCommonTasksRecurringRecurringStartStopSettings class.
        /// </summary>
        public ZennoVexCommonTasksRecurringRecurringStartStopSettings()
        {
        }

        /// <summary>
        /// Initializes a new instance of the
        /// ZennoVexCommonTasksRecurringRecurringStartStopSettings class.
        /// </summary>
        /// <param name="startBeforeDueDateDays">Start Before Due Date
        /// Days</param>
        /// <param name="distributionBeforeDays">Distribution Before
        /// Days</param>
        /// <param name="distributionDateFrequency">Distribution date
        /// frequency</param>
        /// <param name="distributionDateBeforeDate">LISTVAL:
        /// RECURRING_DISTRIBUTION_DATE_BEFORE_DATE</param>
        /// <param name="stop">Stop</param>
        /// <param name="afterTimes">After Times</param>
        /// <param name="onDate">On Date</param>
        public ZennoVexCommonTasksRecurringRecurringStartStopSettings(int? startBeforeDueDateDays = default(int?), int? distributionBeforeDays = default(int?), string distributionDateFrequency = default(string), string distributionDateBeforeDate = default(string), string stop = default(string), int? afterTimes = default(int?), System.DateTime? onDate = default(System.DateTime?))
        {
            // The day counts are nullable ints with no checks, so null, zero and negative values
            // are all kept as given.
            StartBeforeDueDateDays = startBeforeDueDateDays;
            DistributionBeforeDays = distributionBeforeDays;
            DistributionDateFrequency = distributionDateFrequency;
            DistributionDateBeforeDate = distributionDateBeforeDate;
            // Stop is text, while AfterTimes and OnDate are separate fields; the constructor
            // allows all three at once and does not check that they fit together.
            Stop = stop;
            AfterTimes = afterTimes;
            // OnDate is a nullable DateTime; null means no end date was sent.
            OnDate = onDate;
        }

        /// <summary>
        /// Get: Start Before Due Date Days
        /// </summary>
        [JsonProperty(PropertyName = "startBeforeDueDateDays")]
        public int? StartBeforeDueDateDays { get; set; }

        /// <summary>
        /// Get: Distribution Before Days
        /// </summary>
        [JsonProperty(PropertyName = "distributionBeforeDays")]
        public int? DistributionBeforeDays { get; set; }

        /// <summary>
        /// Get: Distribution date frequency
        /// </summary>
        [JsonProperty(PropertyName = "distributionDateFrequency")]
        public string DistributionDateFrequency { get; set; }

        /// <summary>
        /// Get: LISTVAL: RECURRING_DISTRIBUTION_DATE_BEFORE_DATE
        /// </summary>
        [JsonProperty(PropertyName = "distributionDateBeforeDate")]
        public string DistributionDateBeforeDate { get; set; }

        /// <summary>
        /// Get: Stop
        /// </summary>
        [JsonProperty(PropertyName = "stop")]
        public string Stop { get; set; }

        /// <summary>
        /// Get: After Times
        /// </summary>
        [JsonProperty(PropertyName = "afterTimes")]
        public int? AfterTimes { get; set; }

        /// <summary>
        /// Get: On Date
        /// </summary>
        [JsonProperty(PropertyName = "onDate")]
        public System.DateTime? OnDate { get; set; }
    }

}
