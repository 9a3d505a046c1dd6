/*
 * Extends the task-view facet models for dashboard options, adding a show setting and per-value
 * mobile default flags.
 */
namespace ZennoVex.Services.Api.Models.MobileDashboard
{
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using ZennoVex.Services.Api.Models.TaskViews;

    public class DashboardOptionsElasticResponse
    {
        [JsonProperty(PropertyName = "facets")]
        public IList<DashboardOptionFacetDto> Facets { get; set; }
    }

    public class DashboardOptionFacetDto : TaskViewFacetDto
    {
        [JsonProperty(PropertyName = "showEnum")]
        public string ShowEnum { get; set; }

        /// <summary>
        /// "new" hides the base Values, so "values" deserializes into DashboardOptionFacetValueDto
        /// items; a TaskViewFacetDto reference sees the base list instead.
        /// </summary>
        [JsonProperty(PropertyName = "values")]
        public new IList<DashboardOptionFacetValueDto> Values { get; set; }
    }

    /// <summary>
    /// IsDefault is non-nullable, so a missing "isMobileDefault" reads false.
    /// </summary>
    public class DashboardOptionFacetValueDto : TaskViewElasticFacetValueDto
    {
        /// <summary>
        /// IsMobileDefault
        /// </summary>
        [JsonProperty("isMobileDefault")]
        public bool IsDefault { get; set; }
    }
}
