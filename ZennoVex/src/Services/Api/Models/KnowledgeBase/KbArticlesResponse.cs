/*
 * Wraps a knowledge-base list reply: "results" fills Articles and "facets" fills Facets, and each
 * is null when absent.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ZennoVex.Services.Api.Models.KnowledgeBase
{
    // base API response to get KB list
    public class KbArticlesResponse
    {
        [JsonProperty(PropertyName = "facets")]
        public IList<KbFacetDto> Facets { get; set; }

        [JsonProperty(PropertyName = "results")]
        public IList<KbArticleDto> Articles { get; set; }
    }
}
