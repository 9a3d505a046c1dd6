/*
 * Identifies a store visit type by a guid string and a display name, bound to the JSON keys guid
 * and name.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.StoreVisits
{
    public class StoreVisitTypeDto
    {
        [JsonProperty(PropertyName = "guid")]
        public string Guid { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
    }
}
