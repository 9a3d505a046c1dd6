using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace ZennoVex.Services.Api.Models.MobileDashboard
{
    /// <summary>
    /// Tool category; the id is a string.
    /// </summary>
    public class OrgToolCategoryDto
    {
        /// <summary>
        ///   Category Id
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public String Id { get; set; }

        /// <summary>
        ///   Category Name
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public String Name { get; set; }
    }

    /// <summary>
    /// Counts are nullable and sent separately from the list. They are not computed from Tools.
    /// </summary>
    public class OrgToolsListDto
    {
        /// <summary>
        ///   Active Tools Count
        /// </summary>
        [JsonProperty(PropertyName = "activeCount")]
        public Int32? ActiveCount { get; set; }

        /// <summary>
        ///   Disabled Tools Count
        /// </summary>
        [JsonProperty(PropertyName = "disabledCount")]
        public Int32? DisabledCount { get; set; }

        /// <summary>
        ///   OrgTools
        /// </summary>
        [JsonProperty(PropertyName = "orgTools")]
        public IList<OrgToolDto> Tools { get; set; }
    }

    /// <summary>
    /// IsDisabled is nullable, so a missing flag stays null rather than false.
    /// </summary>
    public class OrgToolDto
    {
        /// <summary>
        ///   Tool Id
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public String Id { get; set; }

        /// <summary>
        ///   Tool Name
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public String Name { get; set; }

        /// <summary>
        ///   Tool Url
        /// </summary>
        [JsonProperty(PropertyName = "url")]
        public String Url { get; set; }

        /// <summary>
        ///   Is Disabled Tool
        /// </summary>
        [JsonProperty(PropertyName = "isDisabled")]
        public Boolean? IsDisabled { get; set; }

        /// <summary>
        ///   Category 
        /// </summary>
        [JsonProperty(PropertyName = "category")]
        public OrgToolCategoryDto Category { get; set; }
    }
}
