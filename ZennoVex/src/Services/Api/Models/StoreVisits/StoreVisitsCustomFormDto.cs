/*
 * Defines a custom form for store visits: its identity, type, name and sections, display flags,
 * and an optional versioned rule set.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using ZennoVex.Services.Api.Models.CustomForm;

namespace ZennoVex.Services.Api.Models.StoreVisits
{
    public class StoreVisitsCustomFormDto
    {
        /// <summary>
        /// These six properties carry no JSON attribute, so their key names follow the serializer
        /// settings, while the last three set explicit keys.
        /// </summary>
        public string Guid { get; set; }
        public string Type { get; set; }
        public string Name { get; set; }

        public IList<CustomFormSectionDto> Sections { get; set; }
        public bool? ForceCompletion { get; set; }
        public bool? HideScore { get; set; }

        [JsonProperty(PropertyName = "formFieldRulesSetEnabled")]
        public bool? FormFieldRulesSetEnabled { get; set; }

        /// <summary>
        /// RulesVersion sits beside RulesListV1, whose elements are typed as version-one rules.
        /// </summary>
        [JsonProperty(PropertyName = "rulesVersion")]
        public int? RulesVersion { get; set; }

        [JsonProperty(PropertyName = "rulesListV1")]
        public IList<CustomFormRuleV1Dto> RulesListV1 { get; set; }
    }
}
