/*
 * A field name with the values it is filtered on; the ElasticOptions helpers keep one of these per
 * field.
 */
namespace ZennoVex.Services.App.Models.Common
{
    public class ElasticFilterFacetValue
    {
        public string FieldName { get; set; }
        public string[] Values { get; set; }
    }
}
