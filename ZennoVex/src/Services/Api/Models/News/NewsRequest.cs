/*
 * Builds a news search request. SearchText is sent as "q", Skip as "start" and Take as "limit".
 * For page 3 at 20 per page, Skip is 40 and Take is 20. The three filter lists start empty, so
 * they serialize as [] unless replaced, while Types stays null until set.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.News
{
    public class NewsRequest
    {
        [JsonProperty("q")]
        public string SearchText { get; set; }

        [JsonProperty("types")]
        public string[] Types { get; set; }

        [JsonProperty("start")]
        public int Skip { get; set; }

        [JsonProperty("limit")]
        public int Take { get; set; }

        [JsonProperty("valueFilters")]
        public IList<ValueFilter> ValueFilters { get; set; } = new List<ValueFilter>();

        [JsonProperty("rangeFilters")]
        public IList<RangeFilter> RangeFilters { get; set; } = new List<RangeFilter>();

        [JsonProperty("sorts")]
        public IList<SortFilter> SortFilters { get; set; } = new List<SortFilter>();
    }

    /// <summary>
    /// Sends one field name with the values listed for it in Values.
    /// </summary>
    public class ValueFilter
    {
        [JsonProperty("field")]
        public string Field { get; set; }

        [JsonProperty("values")]
        public string[] Values { get; set; }
    }

    /// <summary>
    /// Each bound is a string; bounds left unset serialize as null unless the serializer is set to
    /// drop nulls.
    /// </summary>
    public class RangeFilter
    {
        [JsonProperty("field")]
        public string Field { get; set; }

        [JsonProperty("lessThan")]
        public string LessThan { get; set; }

        [JsonProperty("lessThanOrEqual")]
        public string LessThanOrEqual { get; set; }

        [JsonProperty("greaterThan")]
        public string GreaterThan { get; set; }

        [JsonProperty("greaterThanOrEqual")]
        public string GreaterThanOrEqual { get; set; }
    }

    /// <summary>
    /// Pairs a field name with an order string, sent as "field" and "order".
    /// </summary>
    public class SortFilter
    {
        [JsonProperty("field")]
        public string Field { get; set; }

        [JsonProperty("order")]
        public string Order { get; set; }
    }
}
