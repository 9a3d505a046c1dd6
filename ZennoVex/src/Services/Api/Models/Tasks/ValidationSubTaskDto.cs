using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Tasks
{
    /// <summary>
    /// Subtask counters; each is null when the server omits it, so treat null as unknown rather
    /// than zero.
    /// </summary>
    public class ValidationSubTaskDto
    {
        /// <summary>
        /// Gets or sets a subTask id
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets a total subTasks count
        /// </summary>
        [JsonProperty(PropertyName = "totalSubTasksCount")]
        public int? TotalSubTasksCount { get; set; }

        /// <summary>
        /// Gets or sets open subTasks count
        /// </summary>
        [JsonProperty(PropertyName = "openSubTasksCount")]
        public int? OpenSubTasksCount { get; set; }

        /// <summary>
        /// Gets or sets closed subTasks count
        /// </summary>
        [JsonProperty(PropertyName = "closedSubTasksCount")]
        public int? ClosedSubTasksCount { get; set; }

        /// <summary>
        /// Gets or sets closed subTasks count with positive resolution
        /// </summary>
        [JsonProperty(PropertyName = "completedSubTasksCount")]
        public int? CompletedSubTasksCount { get; set; }

        /// <summary>
        /// Gets or sets closed subTasks count negative resolution
        /// </summary>
        [JsonProperty(PropertyName = "completedResolutionSubTasksCount")]
        public int? CompletedResolutionSubTasksCount { get; set; }

        /// <summary>
        /// Gets or sets closed subTasks count with N/A resolution
        /// </summary>
        [JsonProperty(PropertyName = "notApplicableSubTasksCount")]
        public int? NotApplicableSubTasksCount { get; set; }

        /// <summary>
        /// Gets or sets the percent complete of subTasks.
        /// </summary>
        [JsonProperty(PropertyName = "subTasksPercentComplete")]
        public double? SubTasksPercentComplete { get; set; }
    }
}
