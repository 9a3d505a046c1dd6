/*
 * Two shapes with identical keys, id and displayName; only the C# names differ, so JSON written
 * from one reads into the other.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.UserProfiles
{
    public class UserTimeZoneDto
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "displayName")]
        public string Name { get; set; }
    }

    public class UserTimeZoneRequest
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "displayName")]
        public string DisplayName { get; set; }
    }
}
