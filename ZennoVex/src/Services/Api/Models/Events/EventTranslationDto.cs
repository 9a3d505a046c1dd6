/*
 * Nests the title and detail under an "event" key, so TranslationDetail serializes as that inner
 * object.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Events
{
    public class EventTranslationDto
    {
        [JsonProperty(PropertyName = "event")]
        public EventTranslationDetailDto TranslationDetail { get; set; }
    }
    
    public class EventTranslationDetailDto
    {
        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }
        
        [JsonProperty(PropertyName = "detail")]
        public string Detail { get; set; }
    }
}
