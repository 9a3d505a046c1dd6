using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using ZennoVex.Services.Api.Models.Common;

namespace ZennoVex.Services.Api.Models.KnowledgeBase
{
    /// <summary>
    /// Full article detail. Ids are 64-bit here, while list items use a 32-bit objectId.
    /// </summary>
    public class ArticleDetailDto
    {
        /// <summary>
        /// Id
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public Int64? Id { get; set; }

        /// <summary>
        /// Article title
        /// </summary>
        [JsonProperty(PropertyName = "title")]
        public String Title { get; set; }

        /// <summary>
        /// Article base containers
        /// </summary>
        [JsonProperty(PropertyName = "knowledgeBaseName")]
        public String KnowledgeBaseName { get; set; }

        /// <summary>
        /// UniqueGuid
        /// </summary>
        [JsonProperty(PropertyName = "uniqueGuid")]
        public String UniqueGuid { get; set; }

        /// <summary>
        /// IsAllowComments state
        /// </summary>
        [JsonProperty(PropertyName = "allowComments")]
        public Boolean? IsAllowComments { get; set; }

        /// <summary>
        /// IsKBaseAllowComments state
        /// </summary>
        [JsonProperty(PropertyName = "kbaseAllowComments")]
        public Boolean? IsKBaseAllowComments { get; set; }

        /// <summary>
        /// CommentsCount
        /// </summary>
        [JsonProperty(PropertyName = "commentsCount")]
        public Int32? CommentsCount { get; set; }

        /// <summary>
        /// ViewsCount
        /// </summary>
        [JsonProperty(PropertyName = "views")]
        public Int32? ViewsCount { get; set; }

        /// <summary>
        /// Article sections
        /// </summary>
        [JsonProperty(PropertyName = "sections")]
        public IList<ArticleSectionDto> Sections { get; set; }

        /// <summary>
        /// Created At
        /// </summary>
        [JsonProperty(PropertyName = "createdAt")]
        public DateTime? CreatedAt { get; set; }

        /// <summary>
        /// Updated At
        /// </summary>
        [JsonProperty(PropertyName = "updatedAt")]
        public DateTime? UpdatedAt { get; set; }

        /// <summary>
        /// Current User Last View At
        /// </summary>
        [JsonProperty(PropertyName = "currentUserLastViewAt")]
        public DateTime? CurrentUserLastViewAt { get; set; }

        /// <summary>
        /// Creator
        /// </summary>
        [JsonProperty(PropertyName = "creator")]
        public UserDto Creator { get; set; }

        /// <summary>
        /// PrimaryLanguage
        /// </summary>
        [JsonProperty(PropertyName = "primaryLanguageIsoCode")]
        public String PrimaryLanguageIsoCode { get; set; }
    }

    /// <summary>
    /// One article section. Order is nullable, so code that sorts by it has to handle null.
    /// </summary>
    public class ArticleSectionDto
    {
        /// <summary>
        /// Id
        /// </summary>
        [JsonProperty("id")]
        public Int64? Id { get; set; }

        /// <summary>
        /// Section title
        /// </summary>
        [JsonProperty(PropertyName = "title")]
        public String Title { get; set; }

        /// <summary>
        /// Section Content
        /// </summary>
        [JsonProperty(PropertyName = "content")]
        public String Content { get; set; }

        /// <summary>
        /// Section sorting order
        /// </summary>
        [JsonProperty(PropertyName = "order")]
        public Int32? Order { get; set; }
    }
}
