/*
 * One titled content block of an article, with an optional Order position.
 */
namespace ZennoVex.Services.App.Models.KnowledgeBase
{
    public class ArticleSection : Entity
    {
        public string Title { get; set; }
        public string Content { get; set; }
        public int? Order { get; set; }
    }
}
