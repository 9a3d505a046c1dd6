/*
 * A named news facet; Values starts as an empty list of facet values with counts.
 */
using System.Collections.Generic;

namespace ZennoVex.Services.App.Models.News
{
    public class NewsFacet : Entity
    {
        public string Title { get; set; }
        public IList<NewsFacetValue> Values { get; set; } = new List<NewsFacetValue>();
    }
}
