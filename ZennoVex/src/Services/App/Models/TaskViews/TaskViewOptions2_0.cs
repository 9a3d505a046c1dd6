/*
 * Carries a search term, paging through Skip and Take, and lists of facet value filters and sorts
 * for a task view query.
 */
using System.Collections.Generic;
using ZennoVex.Services.Api.Models.ElasticSearch;

namespace ZennoVex.Services.App.Models.TaskViews
{
    public class TaskViewOptions2_0
    {
        public string SearchTerm { get; set; }

        public int Skip { get; set; }

        public int Take { get; set; }

        /// <summary>
        /// Both lists start empty rather than null.
        /// </summary>
        public IList<FacetValueFilterDto> ValueFilters { get; set; } = new List<FacetValueFilterDto>();

        public IList<FacetValueSort> ValueSorts { get; set; } = new List<FacetValueSort>();
    }
}
