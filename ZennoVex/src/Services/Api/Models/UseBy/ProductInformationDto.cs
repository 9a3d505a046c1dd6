/*
 * Carries five product fields (primary and secondary actions, inspector id and name, and state)
 * under the same keys ProductDto uses, but has no id, name, code or dates.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.UseBy
{
    public class ProductInformationDto
    {
        [JsonProperty(PropertyName = "primaryAction")]
        public string PrimaryAction { get; set; }

        [JsonProperty(PropertyName = "secondaryActions")]
        public IList<string> SecondaryActions { get; set; }

        /// <summary>
        /// A plain long: an absent key gives 0.
        /// </summary>
        [JsonProperty(PropertyName = "inspectedById")]
        public long InspectedById { get; set; }

        [JsonProperty(PropertyName = "inspectedByFullName")]
        public string InspectedByName { get; set; }

        [JsonProperty(PropertyName = "productStateInInspectionString")]
        public string State { get; set; }
    }
}
