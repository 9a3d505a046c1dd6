/*
 * Describes one location's distribution state for a task: its statistic rows, lists keyed by
 * number, a summary row, and a list of parent entries of this same type, so one object can nest a
 * chain of ancestors.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ZennoVex.Services.Api.Models.Tasks
{
    public class DistributionInfoDto
    {
        [JsonProperty(PropertyName = "locationId")]
        public long? LocationId { get; set; }

        [JsonProperty(PropertyName = "locationName")]
        public string LocationName { get; set; }

        [JsonProperty(PropertyName = "locationShortName")]
        public string LocationShortName { get; set; }

        [JsonProperty(PropertyName = "items")]
        public IList<PreDistrTaskStatistic> Items { get; set; }

        /// <summary>
        /// Json.NET writes the long keys as JSON object property names and parses them back into
        /// long values when reading.
        /// </summary>
        [JsonProperty(PropertyName = "subItems")]
        public Dictionary<long, IList<PreDistrTaskStatistic>> SubItems { get; set; }

        [JsonProperty(PropertyName = "distribution")]
        public PreDistrTaskStatistic Distribution { get; set; }

        [JsonProperty(PropertyName = "parents")]
        public IList<DistributionInfoDto> Parents { get; set; }
    }
}
