/*
 * One facet value with its title and a count.
 */
namespace ZennoVex.Services.App.Models.News
{
    public class NewsFacetValue : Entity
    {
        public string Title { get; set; }
        public int Count { get; set; }
    }
}
