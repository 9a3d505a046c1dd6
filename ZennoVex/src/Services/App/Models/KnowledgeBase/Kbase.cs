/*
 * A knowledge base with its type, icon type and logo. ArticlesCount is stored apart from
 * ArticleList, so the two can differ.
 */
using System.Collections.Generic;

namespace ZennoVex.Services.App.Models.KnowledgeBase
{
    public class Kbase : Entity
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public string TopicId { get; set; }
        public int ArticlesCount { get; set; }
        public KbaseTypes KbaseType { get; set; }
        public IList<KbArticle> ArticleList { get; set; }
        public KbaseIconTypes KbaseIconType { get; set; }
        public string KbaseIconLogo { get; set; }
    }
}
