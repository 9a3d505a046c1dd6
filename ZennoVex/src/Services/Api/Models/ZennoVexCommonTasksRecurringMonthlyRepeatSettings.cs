namespace ZennoVex.Services.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    /// <summary>
    /// repeat: RECURRING_MONTHLY_REPEAT_SETTINGS
    /// </summary>
    public class ZennoVexCommonTasksRecurringMonthlyRepeatSettings
    {
        /// <summary>
        /// Initializes a new instance of the
        /// ZennoVexCommonTasksRecurringMonthlyRepeatSettings class.
        /// </summary>
        public ZennoVexCommonTasksRecurringMonthlyRepeatSettings()
        {
        }

        /// <summary>
        /// Initializes a new instance of the
        /// ZennoVexCommonTasksRecurringMonthlyRepeatSettings class.
        /// </summary>
        /// <param name="monthDay">Id</param>
        /// <param name="weekDay">Id</param>
        public ZennoVexCommonTasksRecurringMonthlyRepeatSettings(string monthDay = default(string), string weekDay = default(string))
        {
            // MonthDay and WeekDay are both strings, so a month entry can carry either one, both
            // or neither; nothing here checks their content.
            MonthDay = monthDay;
            WeekDay = weekDay;
        }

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
