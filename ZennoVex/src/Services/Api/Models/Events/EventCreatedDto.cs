/*
 * The reply to creating an event: id, title, detail, a unique guid and a success flag, which reads
 * false when absent.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Events
{
    public class EventCreatedDto
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }
        
        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }
        
        [JsonProperty(PropertyName = "detail")]
        public string Detail { get; set; }
        
        [JsonProperty(PropertyName = "uniqueGuid")]
        public string UniqueGuid { get; set; }
        
        [JsonProperty(PropertyName = "success")]
        public bool Success { get; set; }
    }
}
