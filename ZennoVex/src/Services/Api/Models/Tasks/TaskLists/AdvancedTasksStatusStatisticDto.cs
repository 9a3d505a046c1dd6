/*
 * Per-status task counts for the advanced task list, each int bound to a short JSON key such as
 * "draft" or "awaitingReview".
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Tasks.TaskLists
{
    public class AdvancedTasksStatusStatisticDto
    {
        [JsonProperty(PropertyName = "draft")]
        public int DraftCount { get; set; }

        [JsonProperty(PropertyName = "readyToDistribute")]
        public int ReadyToDistributeCount { get; set; }

        [JsonProperty(PropertyName = "distributed")]
        public int DistributedCount { get; set; }

        [JsonProperty(PropertyName = "closed")]
        public int ClosedCount { get; set; }

        [JsonProperty(PropertyName = "reopened")]
        public int ReopenedCount { get; set; }

        [JsonProperty(PropertyName = "awaitingReview")]
        public int AwaitingReviewCount { get; set; }

        [JsonProperty(PropertyName = "template")]
        public int TemplateCount { get; set; }

        /// <summary>
        /// A separate field from ClosedCount, read from the key "closed30"; nothing in this class
        /// derives one count from the other.
        /// </summary>
        [JsonProperty(PropertyName = "closed30")]
        public int Closed30Count { get; set; }

        [JsonProperty(PropertyName = "scheduledTasks")]
        public int ScheduledTasksCount { get; set; }

        /// <summary>
        /// Read as sent under "all"; it is not computed from the other counts in this class.
        /// </summary>
        [JsonProperty(PropertyName = "all")]
        public int AllCount { get; set; }
    }
}
