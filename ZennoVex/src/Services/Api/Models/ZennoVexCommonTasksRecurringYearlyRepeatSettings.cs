namespace ZennoVex.Services.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    /// <summary>
    /// repeat: RECURRING_YEARLY_REPEAT_SETTINGS
    /// </summary>
    public class ZennoVexCommonTasksRecurringYearlyRepeatSettings
    {
        /// <summary>
        /// Initializes a new instance of the
        /// ZennoVexCommonTasksRecurringYearlyRepeatSettings class.
        /// </summary>
        public ZennoVexCommonTasksRecurringYearlyRepeatSettings()
        {
        }

        /// <summary>
        /// Initializes a new instance of the
        /// ZennoVexCommonTasksRecurringYearlyRepeatSettings class.
        /// </summary>
        /// <param name="month">Id</param>
        /// <param name="monthDay">Id</param>
        /// <param name="weekDay">Id</param>
        public ZennoVexCommonTasksRecurringYearlyRepeatSettings(string month = default(string), string monthDay = default(string), string weekDay = default(string))
        {
            // Month, MonthDay and WeekDay are all strings with no checks, so any of them can be
            // null on its own.
            Month = month;
            MonthDay = monthDay;
            WeekDay = weekDay;
        }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "month")]
        public string Month { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "monthDay")]
        public string MonthDay { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "weekDay")]
        public string WeekDay { get; set; }
    }

}
