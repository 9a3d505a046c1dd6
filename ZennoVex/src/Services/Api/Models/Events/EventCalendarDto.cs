/*
 * Pairs a calendar id with its display name for the events JSON.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Events
{
    public class EventCalendarDto
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
    }
}
