/*
 * One facet value: a name, a hit count and a sort order.
 */
namespace ZennoVex.Services.App.Models.Common
{
    public class ElasticFacetValue : Entity
    {
        public string Name { get; set; }
        public int Count { get; set; }
        public int Order { get; set; }
    }
}
