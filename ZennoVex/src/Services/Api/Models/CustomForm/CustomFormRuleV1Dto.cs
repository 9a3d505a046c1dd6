/*
 * Describes a form field rule and its actions. A rule ties a form field and a rule set to an
 * expected value and an operator. Each action names a target form field and an action type.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ZennoVex.Services.Api.Models.CustomForm
{
    public class CustomFormRuleV1Dto
    {
        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        [JsonProperty(PropertyName = "formFieldId")]
        public long? FormFieldId { get; set; }

        [JsonProperty(PropertyName = "formFieldRulesSetId")]
        public long? FormFieldRulesSetId { get; set; }

        /// <summary>
        /// Declared nullable yet initialised with null!, which still leaves it null. OperatorStr
        /// and ActionTypeStr behave the same way.
        /// </summary>
        [JsonProperty(PropertyName = "expectedFieldValue")]
        public string? ExpectedFieldValue { get; set; } = null!;

        /// <summary>
        /// The operator travels as a free string, so this type enforces no set of accepted
        /// operators.
        /// </summary>
        [JsonProperty(PropertyName = "operator")]
        public string? OperatorStr { get; set; } = null!;

        [JsonProperty(PropertyName = "actions")]
        public IList<CustomFormRuleActionV1Dto>? Actions { get; set; }
    }

    public class CustomFormRuleActionV1Dto
    {
        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        /// <summary>
        /// An action refers to its rule only through the number in FormFieldRuleId; there is no
        /// object reference back to CustomFormRuleV1Dto.
        /// </summary>
        [JsonProperty(PropertyName = "formFieldRuleId")]
        public long? FormFieldRuleId { get; set; }

        [JsonProperty(PropertyName = "targetFormFieldId")]
        public long? TargetFormFieldId { get; set; }

        [JsonProperty(PropertyName = "actionType")]
        public string? ActionTypeStr { get; set; } = null!;
    }
}
