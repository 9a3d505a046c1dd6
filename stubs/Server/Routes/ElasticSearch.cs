// Stands in for the ZennoVex app's back-end server: the search requests of the app's searchapi routes (ElasticSearchRequest).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

namespace ZennoVex.Server.Routes
{
    /// <summary>
    /// Applies an ElasticSearchRequest as the app sends it: "q" (text in the title), valueFilters
    /// (field = any of the values; a filter without values is no filter), rangeFilters, sorts,
    /// start/limit paging, and counts the facet values over the matching items.
    /// </summary>
    public static class ElasticSearch
    {
        public static List<JsonObject> Filter(IEnumerable<JsonObject> items, JsonObject request, params string[] skipFields)
        {
            var query = items;
            var text = request["q"]?.ToString();
            if (!string.IsNullOrWhiteSpace(text))
            {
                query = query.Where(x => (x["title"]?.ToString() ?? x["name"]?.ToString() ?? string.Empty).Contains(text, StringComparison.OrdinalIgnoreCase));
            }

            foreach (var filter in (request["valueFilters"] as JsonArray ?? new JsonArray()).OfType<JsonObject>())
            {
                var field = filter["field"]?.ToString();
                var values = Values(filter["values"]).Where(x => !string.IsNullOrEmpty(x)).ToList();
                if (string.IsNullOrEmpty(field) || values.Count == 0 || skipFields.Contains(field))
                {
                    continue;
                }

                query = query.Where(x => Values(x[field]).Any(values.Contains));
            }

            foreach (var range in (request["rangeFilters"] as JsonArray ?? new JsonArray()).OfType<JsonObject>())
            {
                var field = range["field"]?.ToString();
                if (string.IsNullOrEmpty(field))
                {
                    continue;
                }

                var from = Bound(range["greaterThanOrEqual"]);
                var to = Bound(range["lessThanOrEqual"]);
                query = query.Where(x => Compare(x[field]?.ToString(), from) >= 0 && (to == null || Compare(x[field]?.ToString(), to) <= 0));
            }

            var list = query.ToList();
            IOrderedEnumerable<JsonObject> sorted = null;
            foreach (var sort in (request["sorts"] as JsonArray ?? new JsonArray()).OfType<JsonObject>())
            {
                var field = sort["field"]?.ToString();
                if (string.IsNullOrEmpty(field))
                {
                    continue;
                }

                var descending = string.Equals(sort["order"]?.ToString(), "desc", StringComparison.OrdinalIgnoreCase);
                var comparer = Comparer<string>.Create(Compare);
                Func<JsonObject, string> key = x => x[field]?.ToString();
                sorted = sorted == null
                    ? (descending ? list.OrderByDescending(key, comparer) : list.OrderBy(key, comparer))
                    : (descending ? sorted.ThenByDescending(key, comparer) : sorted.ThenBy(key, comparer));
            }

            return sorted?.ToList() ?? list;
        }

        public static JsonArray Page(List<JsonObject> items, JsonObject request)
        {
            var skip = request["start"]?.GetValue<int>() ?? 0;
            var take = request["limit"]?.GetValue<int>() ?? 0;
            return Api.Page(items, skip, take);
        }

        /// <summary>
        /// One facet: each distinct value of the field among the items, with its count.
        /// </summary>
        public static JsonObject Facet(string field, string displayName, IEnumerable<JsonObject> items, IDictionary<string, string> names = null)
        {
            var values = items.SelectMany(x => Values(x[field])).Where(x => !string.IsNullOrEmpty(x))
                .GroupBy(x => x)
                .OrderBy(x => names != null && names.ContainsKey(x.Key) ? names.Keys.ToList().IndexOf(x.Key) : int.MaxValue)
                .ThenBy(x => x.Key, StringComparer.Ordinal)
                .Select((group, index) => (JsonNode)new JsonObject
                {
                    ["value"] = group.Key,
                    ["displayValue"] = names != null && names.TryGetValue(group.Key, out var name) ? name : group.Key,
                    ["count"] = group.Count(),
                    ["sortOrder"] = index
                });
            return new JsonObject { ["name"] = field, ["displayName"] = displayName, ["values"] = new JsonArray(values.ToArray()) };
        }

        /// <summary>
        /// A range bound; the app's unset DateTime (year 1) is no bound.
        /// </summary>
        private static string Bound(JsonNode node)
        {
            var text = node?.ToString();
            if (string.IsNullOrEmpty(text) || (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out var date) && date.Year <= 1))
            {
                return null;
            }

            return text;
        }

        public static IEnumerable<string> Values(JsonNode node)
        {
            if (node is JsonArray array)
            {
                return array.Select(x => x?.ToString());
            }

            return node == null ? Enumerable.Empty<string>() : new[] { node.ToString() };
        }

        /// <summary>
        /// Numbers as numbers, dates as dates, else text; a missing value sorts first.
        /// </summary>
        public static int Compare(string a, string b)
        {
            if (a == null || b == null)
            {
                return a == null ? (b == null ? 0 : -1) : 1;
            }

            if (double.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out var x) && double.TryParse(b, NumberStyles.Float, CultureInfo.InvariantCulture, out var y))
            {
                return x.CompareTo(y);
            }

            if (DateTime.TryParse(a, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out var d1) && DateTime.TryParse(b, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out var d2))
            {
                return d1.CompareTo(d2);
            }

            return string.Compare(a, b, StringComparison.OrdinalIgnoreCase);
        }
    }
}
