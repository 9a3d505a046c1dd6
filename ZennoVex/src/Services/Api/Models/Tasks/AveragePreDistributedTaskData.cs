/*
 * Carries averaged work-effort and quality-rating figures for a pre-distributed task, together
 * with the raw sums, submission counts and entry count beside them. It is a JSON-mapped data
 * holder with no logic of its own.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Tasks
{
    public class AveragePreDistributedTaskData
    {
        /// <summary>
        /// The two averages and IsValid are non-nullable, so a missing key leaves 0 or false, while
        /// the nullable sums and counts stay null.
        /// </summary>
        [JsonProperty(PropertyName = "averageActualWorkEffort")]
        public long AverageActualWorkEffort { get; set; }
        [JsonProperty(PropertyName = "actualWorkEffortSum")]
        public long? ActualWorkEffortSum { get; set; }
        [JsonProperty(PropertyName = "actualWorkEffortSubmissions")]
        public long? ActualWorkEffortSubmissions { get; set; }
        [JsonProperty(PropertyName = "averageQualityRating")]
        public double AverageQualityRating { get; set; }
        [JsonProperty(PropertyName = "qualityRatingSum")]
        public long? QualityRatingSum { get; set; }
        [JsonProperty(PropertyName = "qualityRatingSubmissions")]
        public long? QualityRatingSubmissions { get; set; }
        [JsonProperty(PropertyName = "entriesCount")]
        public long? EntriesCount { get; set; }
        [JsonProperty(PropertyName = "isValid")]
        public bool IsValid { get; set; }
    }
}
