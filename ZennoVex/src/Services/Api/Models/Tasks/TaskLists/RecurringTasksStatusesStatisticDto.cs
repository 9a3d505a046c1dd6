/*
 * Counts recurring tasks by status (active, completed, draft and on hold) plus a total.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Tasks.TaskLists
{
    class RecurringTasksStatusesStatisticDto
    {
        [JsonProperty(PropertyName = "active")]
        public int ActiveCount { get; set; }

        [JsonProperty(PropertyName = "completed")]
        public int CompletedCount { get; set; }

        [JsonProperty(PropertyName = "draft")]
        public int DraftsCount { get; set; }

        [JsonProperty(PropertyName = "onHold")]
        public int OnHoldCount { get; set; }

        /// <summary>
        /// Maps to "total" here, not to "all" as in the other statistic classes.
        /// </summary>
        [JsonProperty(PropertyName = "total")]
        public int AllCount { get; set; }
    }
}
