/*
 * Shapes a news search reply like the knowledge-base one: facets reuse KbFacetDto, and NewsItemDto
 * adds nothing to KbArticleDto.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using ZennoVex.Services.Api.Models.KnowledgeBase;

namespace ZennoVex.Services.Api.Models.News
{
    public class NewsResponse
    {
        [JsonProperty(PropertyName = "facets")]
        public IList<KbFacetDto> Facets { get; set; }

        [JsonProperty(PropertyName = "results")]
        public IList<NewsItemDto> News { get; set; }
    }

    public class NewsItemDto: KbArticleDto
    {
    }
}
