/*
 * A full knowledge base article with its creator, counts, dates and sections. IsAllowComments and
 * IsKBaseAllowComments are separate flags: one is on the article and one is named for its
 * knowledge base.
 */
using System;
using System.Collections.Generic;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.App.Models.KnowledgeBase
{
    public class ArticleDetail : Entity
    {
        public string Title { get; set; }
        public string KnowledgeBaseName { get; set; }
        public string UniqueGuid { get; set; }
        public bool? IsAllowComments { get; set; }
        public bool? IsKBaseAllowComments { get; set; }
        public int? CommentsCount { get; set; }
        public int? ViewsCount { get; set; }
        public DateTime? CreatedAt { get; set; }
        public DateTime? UpdatedAt { get; set; }
        public DateTime? CurrentUserLastViewAt { get; set; }
        public User Creator { get; set; }
        /// <summary>
        /// Each ArticleSection carries a nullable Order, but this list does not sort itself by it.
        /// </summary>
        public IList<ArticleSection> Sections { get; set; }
        public string PrimaryLanguageIsoCode { get; set; }
    }
}
