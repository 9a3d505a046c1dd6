/*
 * Plain record of one article section, with id, title, content and sort order and no change
 * notification.
 */
namespace ZennoVex.Models.KnowledgeBase
{
    public class ArticleSectionVm
    {
        public long Id { get; set; }

        public string Title { get; set; }

        public string Content { get; set; }

        public int Order { get; set; }
    }
}
