/*
 * For one form identified by FormGuid, lists the visibility state of its fields, with one
 * FieldVisiblityStateDto per field.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
namespace ZennoVex.Services.Api.Models.StoreVisits
{
    public class DefaultFieldsVisiblityStateDto
    {
        [JsonProperty(PropertyName = "formGuid")]
        public string FormGuid { get; set; }
        
        [JsonProperty(PropertyName = "fieldsVisibilityStates")]
        public List<FieldVisiblityStateDto> FieldsVisibilityStates { get; set; }

    }
    public class FieldVisiblityStateDto
    {
        /// <summary>
        /// Read from the JSON key formFieldId, not fieldId.
        /// </summary>
        [JsonProperty(PropertyName = "formFieldId")]
        public long? FieldId { get; set; }

        /// <summary>
        /// Nullable, so a field's state can be true, false or left unset.
        /// </summary>
        [JsonProperty(PropertyName = "isHidden")]
        public bool? IsHidden { get; set; }
    }
}
