/*
 * Holds one statistic row for a distributed task at a location or department: location details,
 * task counts by state, a completion percentage and flags. Most counts are nullable, so a missing
 * key stays null rather than reading as zero.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Tasks
{
    public class PreDistrTaskStatistic
    {
        [JsonProperty(PropertyName = "distrTaskId")]
        public long? DistrTaskId { get; set; }

        [JsonProperty(PropertyName = "locationId")]
        public long? LocationId { get; set; }

        [JsonProperty(PropertyName = "percentComplete")]
        public double? PercentComplete { get; set; }

        [JsonProperty(PropertyName = "locationName")]
        public string LocationName { get; set; }

        [JsonProperty(PropertyName = "assignedToName")]
        public string AssignedToName { get; set; }

        [JsonProperty(PropertyName = "locationShortName")]
        public string LocationShortName { get; set; }

        [JsonProperty(PropertyName = "locationExternalId")]
        public string LocationExternalId { get; set; }

        [JsonProperty(PropertyName = "locationIsActive")]
        public bool? LocationIsActive { get; set; }

        [JsonProperty(PropertyName = "totalTasksCount")]
        public int? TotalTasksCount { get; set; }

        [JsonProperty(PropertyName = "viewCount")]
        public int? ViewCount { get; set; }

        [JsonProperty(PropertyName = "activeTasksCount")]
        public int? ActiveTasksCount { get; set; }

        [JsonProperty(PropertyName = "completedTasksCount")]
        public int? CompletedTasksCount { get; set; }

        /// <summary>
        /// IsExecutor and IsDepartment are non-nullable, so an absent key reads as false.
        /// </summary>
        [JsonProperty(PropertyName = "isExecutor")]
        public bool IsExecutor { get; set; }

        [JsonProperty(PropertyName = "notApplicableTasksCount")]
        public int? NotApplicableTasksCount { get; set; }

        /// <summary>
        /// This key is PascalCase, unlike its neighbours; Json.NET writes it exactly so, and when
        /// reading it also accepts a key that differs only in case.
        /// </summary>
        [JsonProperty(PropertyName = "IsDepartment")]
        public bool IsDepartment { get; set; }

        [JsonProperty(PropertyName = "departmentName")]
        public string DepartmentName { get; set; }

        /// <summary>
        /// This department id is a string, not a long like DistrTaskId and LocationId.
        /// </summary>
        [JsonProperty(PropertyName = "distrDepartmentId")]
        public string DistrDepartmentId { get; set; }
    }
}
