/*
 * Names a distribution list to save by title under one location id; a missing locationId reads as
 * 0.
 */
#nullable enable
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Tasks
{
    public class SavedDistributionListDto
    {
        [JsonProperty(PropertyName = "locationId")]
        public long LocationId { get; set; }

        [JsonProperty(PropertyName = "title")]
        public string? Title { get; set; }
    }
}
