/*
 * A knowledge base topic with its title and the articles listed under it.
 */
using System.Collections.Generic;

namespace ZennoVex.Services.App.Models.KnowledgeBase
{
    public class KbTopic : Entity
    {
        public string Title { get; set; }
        public IList<KbArticle> ArticleList { get; set; }
    }
}
