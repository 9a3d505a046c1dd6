/*
 * Search request settings for facets of type T: free text, paging through Skip and Take, two facet
 * lists, and a list of field filters. Every helper looks filters up by FieldName and acts on the
 * first match.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZennoVex.Services.App.Models.Common
{
    public class ElasticOptions<T> where T : ElasticFacet
    {
        public string SearchText { get; set; }
        public IList<ElasticFilterFacetValue> ValueFilters { get; set; } = new List<ElasticFilterFacetValue>();
        public int Skip { get; set; }
        public int Take { get; set; } = ElasticFacet.PAGE_SIZE;
        public IList<T> DefaultFacets { get; set; } = new List<T>();
        public IList<T> FetchFacets { get; set; } = new List<T>();

        /// <summary>
        /// Replaces an existing filter's values with this single value, or appends a new filter. A
        /// null value is stored as a one-element array holding null.
        /// </summary>
        public void SetValueFilter(string fieldName, string value)
        {
            var filter = ValueFilters.FirstOrDefault(x => x.FieldName == fieldName);
            if (filter != null)
            {
                filter.Values = new[] { value };
            }
            else
            {
                ValueFilters.Add(new ElasticFilterFacetValue { FieldName = fieldName, Values = new[] { value } });
            }
        }

        /// <summary>
        /// A blank name or a null list changes nothing, and an empty list removes the field's
        /// filter. Otherwise the values are copied into an array, so later edits to the caller's
        /// list do not leak in.
        /// </summary>
        public void SetValuesFilter(string fieldName, IList<string> values)
        {
            if (string.IsNullOrWhiteSpace(fieldName) || values == null)
            {
                return;
            }
            var filter = ValueFilters.FirstOrDefault(x => x.FieldName == fieldName);
            if (values.Count == 0)
            {
                if (filter != null)
                {
                    ValueFilters.Remove(filter);
                }

                return;
            }

            if (filter != null)
            {
                filter.Values = values.ToArray();
            }
            else
            {
                ValueFilters.Add(new ElasticFilterFacetValue {FieldName = fieldName, Values = values.ToArray()});
            }
        }

        /// <summary>
        /// Returns null both when the field has no filter and when its Values is null; otherwise it
        /// returns a fresh list.
        /// </summary>
        public IList<string> GetValuesFilter(string fieldName)
        {
            var filter = ValueFilters.FirstOrDefault(x => x.FieldName == fieldName);
            if (filter == null)
            {
                return null;
            }
            
            return filter.Values?.ToList();
        }

        /// <summary>
        /// Matches on Id, and searches only FetchFacets.
        /// </summary>
        public T GetFacetByName(string name)
        {
            return FetchFacets.FirstOrDefault(x => x.Id == name);
        }

        /// <summary>
        /// Removes only the first filter for that field.
        /// </summary>
        public void RemoveFilter(string fieldName)
        {
            var filter = ValueFilters.FirstOrDefault(x => x.FieldName == fieldName);
            if (filter != null)
            {
                ValueFilters.Remove(filter);
            }
        }
    }
}
