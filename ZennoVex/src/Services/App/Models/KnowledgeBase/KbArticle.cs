/*
 * A summary record of a knowledge base article: topic and category ids and names, creator id and
 * name, view and comment counts, a read flag, keywords, description highlights and a face image.
 * It also carries ArticleType, DocumentExtension and ExternalURL.
 */
using System;
using System.Collections.Generic;

namespace ZennoVex.Services.App.Models.KnowledgeBase
{
    public class KbArticle : Entity
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public string TopicName { get; set; }
        public string TopicId { get; set; }
        public string CategoryId { get; set; }
        public string CategoryName { get; set; }
        public DateTime? CreatedAt { get; set; }
        public DateTime? UpdatedAt { get; set; }
        public int? CreatorId { get; set; }
        public string CreatorName { get; set; }
        public int? ViewsCount { get; set; }
        public int? CommentsCount { get; set; }
        public bool? IsRead { get; set; }
        public IList<string> DescriptionHighlights { get; set; }
        public string FaceImage { get; set; }
        public string DocumentExtension { get ; set; }
        public string ExternalURL { get ; set; }
        public IList<string> Keywords { get; set; }
        public ArticleTypes ArticleType { get; set; }
    }
}
