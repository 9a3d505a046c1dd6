/*
 * Wraps a single event translation under the JSON key "event". Because event is a C# keyword, the
 * property is named EventProperty, and the JsonProperty attribute maps it back to that key.
 */
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ZennoVex.Services.Api.Models
{
    public class ZennoVexCommonEventEventTranslationDto
    {
        public ZennoVexCommonEventEventTranslationDto() { }

        public ZennoVexCommonEventEventTranslationDto(ZennoVexCommonEventEventTranslation eventProperty = default(ZennoVexCommonEventEventTranslation))
        {
            EventProperty = eventProperty;
        }
        
        /// <summary>
        /// Gets or Sets Event
        /// </summary>
        [JsonProperty(PropertyName = "event")]
        public ZennoVexCommonEventEventTranslation EventProperty { get; set; }
   }
}
