/*
 * Describes one task distribution to a location for validation: its distributed task and location
 * ids and names, an optional department, and completed, validated and N/A flags.
 * ValidationTaskDistributionsDto groups these items into ready, not ready and validated lists.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Tasks
{
    public class ValidationTaskDistributionItemDto
    {
        /// <summary>
        /// Gets or sets the distrTaskId.
        /// </summary>
        [JsonProperty(PropertyName = "distrTaskId")]
        public long? DistrTaskId { get; set; }

        [JsonProperty(PropertyName = "locationId")]
        public long? LocationId { get; set; }

        [JsonProperty(PropertyName = "locationName")]
        public string LocationName { get; set; }

        [JsonProperty(PropertyName = "locationShortName")]
        public string LocationShortName { get; set; }

        /// <summary>
        /// The three flags are bool?, so a missing key leaves null, which stays distinct from an
        /// explicit false.
        /// </summary>
        [JsonProperty(PropertyName = "isCompleted")]
        public bool? IsCompleted { get; set; }

        [JsonProperty(PropertyName = "isValidated")]
        public bool? IsValidated { get; set; }

        [JsonProperty(PropertyName = "isNa")]
        public bool? IsNa { get; set; }

        /// <summary>
        /// A string, unlike the long? LocationId.
        /// </summary>
        [JsonProperty(PropertyName = "departmentId")]
        public string DepartmentId { get; set; }

        [JsonProperty(PropertyName = "departmentName")]
        public string DepartmentName { get; set; }
    }
}
