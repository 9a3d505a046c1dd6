/*
 * The custom form used by a store visit: its identity, its sections of fields, display and
 * completion flags, and an optional set of field rules with a version number.
 */
using System.Collections.Generic;
using ZennoVex.Services.App.Models.CustomForms;

namespace ZennoVex.Services.App.Models.StoreVisits
{
    public class StoreVisitsCustomForm
    {
        public string Guid { get; set; }

        public string Type { get; set; }

        public string Name { get; set; }

        public IList<CustomFormSection> Sections { get; set; }

        public bool? ForceCompletion { get; set; }
        public bool? HideScore { get; set; }

        public bool? FormFieldRulesSetEnabled { get; set; }
        public int? RulesVersion { get; set; }
        public IList<CustomFormRuleV1> RulesListV1 { get; set; }
    }
}
