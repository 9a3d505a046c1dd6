using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.KnowledgeBase
{
    /// <summary>
    /// Reads the same "topKbases" JSON field as KbHomeResponse, but with fewer fields per item.
    /// </summary>
    public class KbDashboardDto
    {
        [JsonProperty("topKbases")]
        public IList<KbDashboardItemDto> Kbases { get; set; }
    }

    /// <summary>
    /// The id is 64-bit here, while KbArticleDto exposes the KB id as a string.
    /// </summary>
    public class KbDashboardItemDto
    {
        /// <summary>
        /// KB ID
        /// </summary>
        [JsonProperty(PropertyName = "articleKbaseId")]
        public Int64? Id { get; set; }

        /// <summary>
        /// KB name
        /// </summary>
        [JsonProperty(PropertyName = "articleKbaseName")]
        public String ArticleKbaseName { get; set; }
    }

    /// <summary>
    /// Home list of knowledge bases with full item details.
    /// </summary>
    public class KbHomeResponse
    {
        [JsonProperty(PropertyName = "topKbases")]
        public IList<KbaseItemDto> TopKbases { get; set; }
    }

    /// <summary>
    /// Icon, type and sort order are nullable numeric codes.
    /// </summary>
    public class KbaseItemDto
    {
        /// <summary>
        /// KB container ID
        /// </summary>
        [JsonProperty(PropertyName = "articleKbaseId")]
        public Int64? ArticleKbaseId { get; set; }

        /// <summary>
        /// KB container name
        /// </summary>
        [JsonProperty(PropertyName = "articleKbaseName")]
        public String ArticleKbaseName { get; set; }

        /// <summary>
        /// KB container description
        /// </summary>
        [JsonProperty(PropertyName = "articleKbaseDescription")]
        public String ArticleKbaseDescription { get; set; }
        
        /// <summary>
        /// KB container topic ID
        /// </summary>
        [JsonProperty(PropertyName = "articleTopicId")]
        public Int64? ArticleTopicId { get; set; }
        
        /// <summary>
        /// KB container number of articles
        /// </summary>
        [JsonProperty(PropertyName = "articlesCount")]
        public Int64? ArticlesCount { get; set; }
        
        /// <summary>
        /// KB container head icon
        /// </summary>
        [JsonProperty(PropertyName = "kbaseIcon")]
        public Int64? KbaseIcon { get; set; }

        /// <summary>
        /// KB container logo
        /// </summary>
        [JsonProperty(PropertyName = "kbaseIconLogo")]
        public String KbaseIconLogo { get; set; }
        
        /// <summary>
        /// KB container sorting
        /// </summary>
        [JsonProperty(PropertyName = "kbaseSortOrder")]
        public Int64? KbaseSortOrder { get; set; }
        
        /// <summary>
        /// KB container type can be simple or advanced
        /// </summary>
        [JsonProperty(PropertyName = "kbaseType")]
        public Int64? KbaseType { get; set; }
    }
}
