/*
 * An ElasticFacet that adds only the facet name constant "taskViews".
 */
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.App.Models.Calendar
{
    public class CalendarFacet : ElasticFacet
    {
        public const string TaskViewsFacetName = "taskViews";
    }
}
