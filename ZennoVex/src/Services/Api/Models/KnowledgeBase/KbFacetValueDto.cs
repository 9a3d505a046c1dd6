using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.KnowledgeBase
{
    /// <summary>
    /// One facet value; Count is null when the server sends none.
    /// </summary>
    public class KbFacetValueDto
    {
        /// <summary>
        /// Value identifier
        /// </summary>
        [JsonProperty("value")]
        public string Id { get; set; }

        /// <summary>
        /// Count of records within the given facet value
        /// </summary>
        [JsonProperty("count")]
        public int? Count { get; set; }

        /// <summary>
        /// Value display title name
        /// </summary>
        [JsonProperty("displayValue")]
        public string Title { get; set; }
    }
}
