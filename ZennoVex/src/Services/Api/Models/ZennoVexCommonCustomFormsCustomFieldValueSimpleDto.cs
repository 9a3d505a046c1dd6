/*
 * Carries one submitted custom form value as JSON through Newtonsoft.Json: a field name, the value
 * as text, the form field id, a submission time and a store visit id, all of them optional.
 */
using Newtonsoft.Json;
using System;
namespace ZennoVex.Services.Api.Models
{
    public class ZennoVexCommonCustomFormsCustomFieldValueSimpleDto
    {
        /// <summary>
        /// Initializes a new instance of the <see
        /// cref="ZennoVexCommonCustomFormsCustomFieldValueSimpleDto" /> class.
        /// </summary>
        public ZennoVexCommonCustomFormsCustomFieldValueSimpleDto()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see
        /// cref="ZennoVexCommonCustomFormsCustomFieldValueSimpleDto" /> class.
        /// </summary>
        /// <param name="name">Name.</param>
        /// <param name="valueText">ValueText.</param>
        /// <param name="formFieldId">FormFieldId.</param>
        /// <param name="submittedAt">SubmittedAt.</param>
        /// <param name="storeVisitId">StoreVisitId.</param>
        public ZennoVexCommonCustomFormsCustomFieldValueSimpleDto(string name = default(string), string valueText = default(string), long? formFieldId = default(long?), DateTime? submittedAt = default(DateTime?), long? storeVisitId = default(long?))
        {
            Name = name;
            // ValueText stays text whatever the field's type, so a number or date arrives as a
            // string and is not converted here.
            ValueText = valueText;
            FormFieldId = formFieldId;
            SubmittedAt = submittedAt;
            StoreVisitId = storeVisitId;
        }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "valueText")]
        public string ValueText { get; set; }

        [JsonProperty(PropertyName = "formFieldId")]
        public long? FormFieldId { get; set; }

        /// <summary>
        /// SubmittedAt is DateTime?, so an absent submission time stays null rather than becoming a
        /// default date.
        /// </summary>
        [JsonProperty(PropertyName = "submittedAt")]
        public DateTime? SubmittedAt { get; set; }

        [JsonProperty(PropertyName = "storeVisitId")]
        public long? StoreVisitId { get; set; }
    }
}
