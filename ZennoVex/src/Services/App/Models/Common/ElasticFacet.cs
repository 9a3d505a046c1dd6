/*
 * Search facet: a titled list of values with an optional preselection, and a control type held
 * both as text and as an enum. It also holds shared constants for paging, date-range field names,
 * sort order and location facet names.
 */
using System.Collections.Generic;
using ZennoVex.Extensions;

namespace ZennoVex.Services.App.Models.Common
{
    public class ElasticFacet : Entity
    {
        /// <summary>
        /// ElasticOptions uses this as its default Take.
        /// </summary>
        public const int PAGE_SIZE = 50;
        public const string StartDateRangeFieldName = "startDate";
        public const string EndDateRangeFieldName = "endDate";
        public const string OrderDesc = "desc";
        public const string OrderAsc = "asc";
        public const string PreDistLocationIdsFacetName = "preDistLocationIds";
        public const string DistLocationIdsFacetName = "distLocationIds";
        
        private string _facetControlTypeStr;
        private ElasticFacetControlTypes _facetControlType;

        public string Title { get; set; }
        public IList<ElasticFacetValue> Values { get; set; }
        public string PreselectedValue { get; set; }

        /// <summary>
        /// The text is converted and then replaced by FacetControlType's name, so it ends in
        /// normalized form; whichever half is set last wins.
        /// </summary>
        public string FacetControlTypeStr
        {
            get => _facetControlTypeStr;
            set
            {
                _facetControlTypeStr = value;
                FacetControlType = _facetControlTypeStr.ConvertToEnum<ElasticFacetControlTypes>();
            }
        }

        public ElasticFacetControlTypes FacetControlType
        {
            get => _facetControlType;
            set
            {
                _facetControlType = value;
                _facetControlTypeStr = _facetControlType.ToString();
            }
        }
    }
}
