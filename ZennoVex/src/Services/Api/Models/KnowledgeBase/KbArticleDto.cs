using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ZennoVex.Services.Api.Models.KnowledgeBase
{
    /// <summary>
    /// KB Item DTO
    /// </summary>
    public class KbArticleDto
    {
        /// <summary>
        /// Article container identifier
        /// </summary>
        [JsonProperty("articleKbaseId")]
        public String ArticleKbaseId { get; set; }

        /// <summary>
        /// Article container description
        /// </summary>
        [JsonProperty("articleKbaseDescription")]
        public String ArticleKbaseDescription { get; set; }

        /// <summary>
        /// Article container name
        /// </summary>
        [JsonProperty("articleKbaseName")]
        public String ArticleKbaseName { get; set; }

        /// <summary>
        /// Article identifier
        /// </summary>
        [JsonProperty("objectId")]
        public Int32? ArticleId { get; set; }

        /// <summary>
        /// Article title
        /// </summary>
        [JsonProperty(PropertyName = "title")]
        public String Title { get; set; }

        /// <summary>
        /// Article creation date
        /// </summary>
        [JsonProperty(PropertyName = "dateCreated")]
        public DateTime? CreatedAt { get; set; }

        /// <summary>
        /// Article modification date
        /// </summary>
        [JsonProperty(PropertyName = "dateUpdated")]
        public DateTime? UpdatedAt { get; set; }

        /// <summary>
        /// Article author
        /// </summary>
        [JsonProperty(PropertyName = "creator")]
        public String Creator { get; set; }

        /// <summary>
        /// Creator's identifier
        /// </summary>
        [JsonProperty("creatorId")]
        public Int32? CreatorId { get; set; }

        /// <summary>
        /// Count of article views
        /// </summary>
        [JsonProperty("articleViewsCount")]
        public Int32? ArticleViewsCount { get; set; }

        /// <summary>
        /// Count of comments
        /// </summary>
        [JsonProperty("articleCommentsCount")]
        public Int32? ArticleCommentsCount { get; set; }

        /// <summary>
        /// Highlights in description
        /// </summary>
        [JsonProperty(PropertyName = "descriptionHighlights")]
        public IList<string> DescriptionHighlights { get; set; }

        /// <summary>
        /// Article topic identifier
        /// </summary>
        [JsonProperty("articleTopicId")]
        public String ArticleTopicId { get; set; }

        /// <summary>
        /// Article topic name
        /// </summary>
        [JsonProperty("articleTopicName")]
        public String ArticleTopicName { get; set; }

        /// <summary>
        /// If the article is read by current user
        /// </summary>
        [JsonProperty("isRead")]
        public Boolean? IsRead { get; set; }

        /// <summary>
        /// Document extension for the header image
        /// </summary>
        [JsonProperty("documentExtension")]
        public String DocumentExtension { get; set; }

        /// <summary>
        /// Article type can be: Simple or Advanced
        /// </summary>
        [JsonProperty("articleType")]
        public String ArticleType { get; set; }

        /// <summary>
        /// Header image reference
        /// </summary>
        [JsonProperty("articleImage")]
        public String FaceImage { get; set; }

        /// <summary>
        /// Article external URL
        /// </summary>
        [JsonProperty("externalURL")]
        public String ExternalURL { get; set; }

        /// <summary>
        /// Article search keywords
        /// </summary>
        [JsonProperty("keywords")]
        public IList<string> Keywords { get; set; }
    }
}
