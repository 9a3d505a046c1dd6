/*
 * Holds aggregate work-effort and quality-rating figures, each nullable and mapped to a camelCase
 * JSON name by Newtonsoft.Json attributes. The two averages and IsValid have private setters, so
 * outside code sets them only through the constructor, while the sums and counts stay publicly
 * writable.
 */
using Newtonsoft.Json;
namespace ZennoVex.Services.Api.Models
{
    public class ZennoVex2DtoTasksAveragePreDistributedTaskData
    {
        /// <summary>
        /// Leaves every property null, the same state as calling the other constructor with no
        /// arguments.
        /// </summary>
        public ZennoVex2DtoTasksAveragePreDistributedTaskData()
        {

        }


        /// <summary>
        /// Every argument defaults to null, so callers name only the figures they have; omitted
        /// ones stay null rather than zero.
        /// </summary>
        public ZennoVex2DtoTasksAveragePreDistributedTaskData(int? averageActualWorkEffort = null, long? actualWorkEffortSum = null, long? actualWorkEffortSubmissions = null, double? averageQualityRating = null, long? qualityRatingSum = null, long? qualityRatingSubmissions = null, long? entriesCount = null, bool? isValid = null)
        {
            // Values are stored exactly as passed and no average is computed from its sum and
            // submission count, so they match only if the caller passes matching values, e.g. sum
            // 12 over 4 submissions with average 3.
            AverageActualWorkEffort = averageActualWorkEffort;
            ActualWorkEffortSum = actualWorkEffortSum;
            ActualWorkEffortSubmissions = actualWorkEffortSubmissions;
            // The quality average is a double and keeps fractions, unlike the effort average,
            // which is an int.
            AverageQualityRating = averageQualityRating;
            QualityRatingSum = qualityRatingSum;
            QualityRatingSubmissions = qualityRatingSubmissions;
            EntriesCount = entriesCount;
            IsValid = isValid;
        }

        /// <summary>
        /// Gets or Sets AverageActualWorkEffort
        /// </summary>
        [JsonProperty(PropertyName = "averageActualWorkEffort")]
        public int? AverageActualWorkEffort { get; private set; }

        /// <summary>
        /// Gets or Sets ActualWorkEffortSum
        /// </summary>
        [JsonProperty(PropertyName = "actualWorkEffortSum")]
        public long? ActualWorkEffortSum { get; set; }

        /// <summary>
        /// Gets or Sets ActualWorkEffortSubmissions
        /// </summary>
        [JsonProperty(PropertyName = "actualWorkEffortSubmissions")]
        public long? ActualWorkEffortSubmissions { get; set; }

        /// <summary>
        /// Gets or Sets AverageQualityRating
        /// </summary>
        [JsonProperty(PropertyName = "averageQualityRating")]
        public double? AverageQualityRating { get; private set; }

        /// <summary>
        /// Gets or Sets QualityRatingSum
        /// </summary>
        [JsonProperty(PropertyName = "qualityRatingSum")]
        public long? QualityRatingSum { get; set; }

        /// <summary>
        /// Gets or Sets QualityRatingSubmissions
        /// </summary>
        [JsonProperty(PropertyName = "qualityRatingSubmissions")]
        public long? QualityRatingSubmissions { get; set; }

        /// <summary>
        /// Gets or Sets EntriesCount
        /// </summary>
        [JsonProperty(PropertyName = "entriesCount")]
        public long? EntriesCount { get; set; }

        /// <summary>
        /// Gets or Sets IsValid
        /// </summary>
        [JsonProperty(PropertyName = "isValid")]
        public bool? IsValid { get; private set; }

    }
}
