/*
 * Holds two optional location counts; each stays null when its key is absent from the JSON.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Tasks
{
    public class DistributionLocationCounts
    {
        [JsonProperty(PropertyName = "locationsCount")]
        public long? LocationsCount { get; set; }
        [JsonProperty(PropertyName = "locationsCountNA")]
        public long? LocationsCountNA { get; set; }
    }
}
