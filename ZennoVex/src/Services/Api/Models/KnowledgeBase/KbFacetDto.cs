using Newtonsoft.Json;
using System.Collections.Generic;

namespace ZennoVex.Services.Api.Models.KnowledgeBase
{
    /// <summary>
    /// Facet with its key in "name" and label in "displayName".
    /// </summary>
    public class KbFacetDto
    {
        /// <summary>
        /// Facet identifier
        /// </summary>
        [JsonProperty("name")]
        public string Id { get; set; }

        /// <summary>
        /// Facet name
        /// </summary>
        [JsonProperty("displayName")]
        public string Title { get; set; }

        /// <summary>
        /// Available values within the facet
        /// </summary>
        [JsonProperty("values")]
        public IList<KbFacetValueDto> Values { get; set; }
    }
}
