/*
 * One product in an inspection, with its use-by date, inspector and the actions offered for it.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.UseBy
{
    public class ProductDto
    {
        [JsonProperty(PropertyName = "id")]
        public long Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "code")]
        public string Code { get; set; }

        /// <summary>
        /// A string, while UseByDate is a DateTime?, so the two date fields are handled
        /// differently.
        /// </summary>
        [JsonProperty(PropertyName = "lastActionDate")]
        public string LastActionDate { get; set; }

        [JsonProperty(PropertyName = "useByDate")]
        public DateTime? UseByDate { get; set; }

        /// <summary>
        /// These keys match the ones in ProductInformationDto, so values from a product action
        /// result can be copied field by field.
        /// </summary>
        [JsonProperty(PropertyName = "inspectedById")]
        public long InspectedById { get; set; }

        [JsonProperty(PropertyName = "inspectedByFullName")]
        public string InspectedByName { get; set; }

        [JsonProperty(PropertyName = "primaryAction")]
        public string PrimaryAction { get; set; }

        /// <summary>
        /// Null, not empty, when secondaryActions is absent.
        /// </summary>
        [JsonProperty(PropertyName = "secondaryActions")]
        public IList<string> SecondaryActions { get; set; }

        /// <summary>
        /// Read from productStateInInspectionString.
        /// </summary>
        [JsonProperty(PropertyName = "productStateInInspectionString")]
        public string State { get; set; }
    }
}
