/*
 * Carries statistics for one distributed task, read from JSON where each property sits under a key
 * of its own name. The counts split tasks into total, active, completed and not-applicable,
 * alongside a completion percentage, a view count and the location, assignee or department names
 * that label the row. Nullable ids and the percentage stay null when their key is missing, while
 * the int counts and bool flags fall back to zero and false.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.App.Models.Tasks
{
    public class CorporateTaskStatistic
    {
        [JsonProperty(PropertyName = "DistrTaskId")]
        public long? DistrTaskId { get; set; }

        #region MyDay

        [JsonProperty(PropertyName = "LocationId")]
        public long? LocationId { get; set; }

        /// <summary>
        /// Nullable, so a missing value reads as null rather than 0.0, unlike
        /// DistributedLocation.PercentComplete.
        /// </summary>
        [JsonProperty(PropertyName = "PercentComplete")]
        public double? PercentComplete { get; set; }

        [JsonProperty(PropertyName = "LocationName")]
        public string LocationName { get; set; }

        [JsonProperty(PropertyName = "AssignedToName")]
        public string AssignedToName { get; set; }

        [JsonProperty(PropertyName = "LocationShortName")]
        public string LocationShortName { get; set; }

        [JsonProperty(PropertyName = "TotalTasksCount")]
        public int TotalTasksCount { get; set; }

        #endregion

        [JsonProperty(PropertyName = "ViewCount")]
        public int ViewCount { get; set; }

        [JsonProperty(PropertyName = "ActiveTasksCount")]
        public int ActiveTasksCount { get; set; }

        [JsonProperty(PropertyName = "CompletedTasksCount")]
        public int CompletedTasksCount { get; set; }

        [JsonProperty(PropertyName = "IsExecutor")]
        public bool IsExecutor { get; set; }

        [JsonProperty(PropertyName = "NotApplicableTasksCount")]
        public int NotApplicableTasksCount { get; set; }

        [JsonProperty(PropertyName = "IsDepartment")]
        public bool IsDepartment { get; set; }

        [JsonProperty(PropertyName = "DepartmentName")]
        public string DepartmentName { get; set; }
    }
}
