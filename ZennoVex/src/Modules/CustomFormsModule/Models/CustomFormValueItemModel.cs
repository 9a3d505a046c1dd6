/*
 * Maps one custom form value item to and from JSON using camelCase property names.
 */
using Newtonsoft.Json;

namespace ZennoVex.Modules.CustomFormsModule.Models
{
    public class CustomFormValueItemModel
    {
        /// <summary>
        /// Id and IsDefault are nullable, so a missing JSON value stays null, whereas IsDraft and
        /// ValueType fall back to false and 0.
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        [JsonProperty(PropertyName = "text")]
        public string Text { get; set; }

        [JsonProperty(PropertyName = "defaultValue")]
        public string DefaultValue { get; set; }

        [JsonProperty(PropertyName = "value")]
        public string Value { get; set; }

        [JsonProperty(PropertyName = "hashKey")]
        public string HashKey { get; set; }

        [JsonProperty(PropertyName = "isDefault")]
        public bool? IsDefault { get; set; }

        [JsonProperty(PropertyName = "isDraft")]
        public bool IsDraft { get; set; }

        [JsonProperty(PropertyName = "valueType")]
        public int ValueType { get; set; }
    }
}
