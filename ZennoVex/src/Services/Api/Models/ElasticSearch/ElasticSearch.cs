/*
 * Contracts for a faceted search call. ElasticSearchRequest carries the search text, paging, value
 * filters, sorts and range filters. FacetDto and ElasticFacetValueDto describe the facets that
 * come back. Several C# names differ from their JSON keys, so anyone reading raw JSON must go by
 * the attribute strings.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.ElasticSearch
{
    public class ElasticSearchDto
    {
    }
    
    public class ElasticSearchResponse
    {
    }
    
    /// <summary>
    /// Id is read from "name" and Title from "displayName".
    /// </summary>
    public class FacetDto
    {
        [JsonProperty(PropertyName = "name")]
        public string Id { get; set; }
        
        [JsonProperty(PropertyName = "displayName")]
        public string Title { get; set; }
        
        [JsonProperty(PropertyName = "values")]
        public IList<ElasticFacetValueDto> Values { get; set; }
        
        [JsonProperty(PropertyName = "preselectedValue")]
        public string PreselectedValue { get; set; }
        
        [JsonProperty(PropertyName = "controlType")]
        public string ControlType { get; set; }
    }

    /// <summary>
    /// Id maps to "value", Name to "displayValue" and Order to "sortOrder". Count and Order stay
    /// null when absent.
    /// </summary>
    public class ElasticFacetValueDto
    {
        [JsonProperty(PropertyName = "value")]
        public string Id { get; set; }
        
        [JsonProperty(PropertyName = "count")]
        public int? Count { get; set; }
        
        [JsonProperty(PropertyName = "displayValue")] 
        public string Name { get; set; }

        [JsonProperty(PropertyName = "sortOrder")]
        public int? Order { get; set; }
    }
    
    /// <summary>
    /// Skip and Take go out as "start" and "limit", so Skip 20 with Take 10 sends start 20 and
    /// limit 10.
    /// </summary>
    public class ElasticSearchRequest
    {
        [JsonProperty(PropertyName = "q")]
        public string SearchText { get; set; }
        
        [JsonProperty(PropertyName = "start")]
        public int Skip { get; set; }
        
        [JsonProperty(PropertyName = "limit")]
        public int Take { get; set; }
        
        /// <summary>
        /// This list and the two below start empty, so callers can Add without a null check. They
        /// serialize as [] when nothing is added.
        /// </summary>
        [JsonProperty(PropertyName = "valueFilters")]
        public IList<FacetValueFilterDto> ValueFilters { get; set; } = new List<FacetValueFilterDto>();

        [JsonProperty(PropertyName = "sorts")] 
        public IList<FacetValueSort> Sorts { get; set; } = new List<FacetValueSort>();
        
        [JsonProperty(PropertyName = "rangeFilters")]
        public IList<FacetRangeFilter> RangeFilters { get; set; } = new List<FacetRangeFilter>();

        /// <summary>
        /// Defaults to true, so a request goes out with ismobile true unless a caller sets it
        /// false.
        /// </summary>
        [JsonProperty(PropertyName = "ismobile")]
        public bool IsMobile { get; set; } = true;
    }
    
    public class FacetValueFilterDto
    {
        [JsonProperty(PropertyName = "field")]
        public string FieldName { get; set; }
        
        [JsonProperty(PropertyName = "values")]
        public string[] Values { get; set; }
    }

    public class FacetValueSort
    {
        [JsonProperty(PropertyName = "field")]
        public string FieldName { get; set; }
        
        [JsonProperty(PropertyName = "order")] 
        public string Order { get; set; }
    }
    
    public class FacetRangeFilter
    {
        [JsonProperty(PropertyName = "field")]
        public string FieldName { get; set; }

        [JsonProperty(PropertyName = "greaterThanOrEqual")]
        public string GreaterThanOrEqual { get; set; }
        
        [JsonProperty(PropertyName = "lessThanOrEqual")]
        public string LessThanOrEqual { get; set; }
    }
    
    /// <summary>
    /// Hides the base string bounds with DateTime ones of the same names. Code typed as
    /// FacetRangeFilter sees the strings, and code typed as this class sees the DateTimes.
    /// </summary>
    public class FacetRangeFilterDateTime: FacetRangeFilter
    {
        [JsonProperty(PropertyName = "greaterThanOrEqual")]
        public DateTime GreaterThanOrEqual { get; set; }
        
        [JsonProperty(PropertyName = "lessThanOrEqual")]
        public DateTime LessThanOrEqual { get; set; }
    }
}
