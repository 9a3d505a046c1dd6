namespace ZennoVex.Services.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System;

    /// <summary>
    /// Recurring settings for a task: one frequency string plus separate blocks for daily, weekly,
    /// monthly, yearly, planning, start and stop, and preview.
    /// </summary>
    public class ZennoVexCommonTasksRecurringRecurringSettings
    {
        /// <summary>
        /// Initializes a new instance of the
        /// ZennoVexCommonTasksRecurringRecurringSettings class.
        /// </summary>
        public ZennoVexCommonTasksRecurringRecurringSettings()
        {
        }

        /// <summary>
        /// Initializes a new instance of the
        /// ZennoVexCommonTasksRecurringRecurringSettings class.
        /// </summary>
        /// <param name="frequency">Id</param>
        /// <param name="startStopSettings">startStopSettings</param>
        /// <param name="daily">daily</param>
        /// <param name="weekly">weekly</param>
        /// <param name="monthly">monthly</param>
        /// <param name="yearly">yearly</param>
        /// <param name="planning">planning</param>
        /// <param name="nextDueDate">Next Due Date</param>
        /// <param name="preview">preview</param>
        public ZennoVexCommonTasksRecurringRecurringSettings(string frequency = default(string), ZennoVexCommonTasksRecurringRecurringStartStopSettings startStopSettings = default(ZennoVexCommonTasksRecurringRecurringStartStopSettings), ZennoVexCommonTasksRecurringRecurringDailySettings daily = default(ZennoVexCommonTasksRecurringRecurringDailySettings), ZennoVexCommonTasksRecurringRecurringWeeklySettings weekly = default(ZennoVexCommonTasksRecurringRecurringWeeklySettings), ZennoVexCommonTasksRecurringRecurringMonthlySettings monthly = default(ZennoVexCommonTasksRecurringRecurringMonthlySettings), ZennoVexCommonTasksRecurringRecurringYearlySettings yearly = default(ZennoVexCommonTasksRecurringRecurringYearlySettings), ZennoVexCommonTasksRecurringRecurringPlanningSettings planning = default(ZennoVexCommonTasksRecurringRecurringPlanningSettings), System.DateTime? nextDueDate = default(System.DateTime?), ZennoVexCommonTasksRecurringRecurringPreview preview = default(ZennoVexCommonTasksRecurringRecurringPreview))
        {
            // Frequency is free text, and the constructor does not require the matching daily,
            // weekly, monthly or yearly block to be set, nor the others to be null.
            Frequency = frequency;
            StartStopSettings = startStopSettings;
            Daily = daily;
            Weekly = weekly;
            Monthly = monthly;
            Yearly = yearly;
            Planning = planning;
            // NextDueDate is a typed nullable DateTime, while Preview.Next holds the same kind of
            // value as text; the two are set separately and are never synchronized.
            NextDueDate = nextDueDate;
            Preview = preview;
        }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "frequency")]
        public string Frequency { get; set; }

        /// <summary>
        /// Gets or sets start stop settings.
        /// </summary>
        [JsonProperty(PropertyName = "startStopSettings")]
        public ZennoVexCommonTasksRecurringRecurringStartStopSettings StartStopSettings { get; set; }

        /// <summary>
        /// Gets or sets daily.
        /// </summary>
        [JsonProperty(PropertyName = "daily")]
        public ZennoVexCommonTasksRecurringRecurringDailySettings Daily { get; set; }

        /// <summary>
        /// Gets or sets weekly.
        /// </summary>
        [JsonProperty(PropertyName = "weekly")]
        public ZennoVexCommonTasksRecurringRecurringWeeklySettings Weekly { get; set; }

        /// <summary>
        /// Gets or sets monthly.
        /// </summary>
        [JsonProperty(PropertyName = "monthly")]
        public ZennoVexCommonTasksRecurringRecurringMonthlySettings Monthly { get; set; }

        /// <summary>
        /// Gets or sets yearly.
        /// </summary>
        [JsonProperty(PropertyName = "yearly")]
        public ZennoVexCommonTasksRecurringRecurringYearlySettings Yearly { get; set; }

        /// <summary>
        /// Gets or sets planning.
        /// </summary>
        [JsonProperty(PropertyName = "planning")]
        public ZennoVexCommonTasksRecurringRecurringPlanningSettings Planning { get; set; }

        /// <summary>
        /// Get: Next Due Date
        /// </summary>
        [JsonProperty(PropertyName = "nextDueDate")]
        public System.DateTime? NextDueDate { get; set; }

        /// <summary>
        /// Gets or sets preview.
        /// </summary>
        [JsonProperty(PropertyName = "preview")]
        public ZennoVexCommonTasksRecurringRecurringPreview Preview { get; set; }
    }

}
