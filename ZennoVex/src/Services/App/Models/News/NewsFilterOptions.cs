/*
 * Search and filter settings for news: a search term, keyword and owner lists, category and
 * update-date range facets, and Skip and Take counts.
 */
using System.Collections.Generic;

namespace ZennoVex.Services.App.Models.News
{
    public class NewsFilterOptions
    {
        public string SearchTerm { get; set; }
        public List<NewsFilterConditionItem> KeywordsList { get; set; }
        public List<NewsFilterConditionItem> OwnersList { get; set; }
        public NewsFacetValue Category { get; set; }
        public NewsFacetValue DateUpdatedRange { get; set; }
        public int Skip { get; set; }
        public int Take { get; set; }
    }
}
