using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ZennoVex.Services.Api.Models
{
    /// <summary>
    /// Carries one custom form field in a single language: each text member travels with the id of
    /// the translation record it came from, so an edit can be written back to the right entry.
    /// </summary>
    public class ZennoVexCommonCustomFormsCustomFormTranslationCustomFieldTranslation
    {
        /// <summary>
        /// Parameterless constructor used by Newtonsoft.Json when reading this object from a
        /// response; every member starts as null.
        /// </summary>
        public ZennoVexCommonCustomFormsCustomFormTranslationCustomFieldTranslation() { }

        /// <summary>
        /// Every argument is optional and defaults to null, so a caller may set only the members it
        /// knows, and null members are still written to JSON unless serializer settings drop them.
        /// </summary>
        public ZennoVexCommonCustomFormsCustomFormTranslationCustomFieldTranslation(long? formFieldId = default(long?), string fieldGuid = default(string), string name = default(string), long? nameTranslationId = default(long?), string instructionText = default(string), long? instructionTextTranslationId = default(long?), string values = default(string), long? valuesTranslationId = default(long?), string preselectedText = default(string), long? preselectedTextTranslationId = default(long?))
        {
            // FormFieldId and FieldGuid are both kept because the server sends the field under
            // both keys; neither is derived from the other here.
            FormFieldId = formFieldId;
            FieldGuid = fieldGuid;
            Name = name;
            NameTranslationId = nameTranslationId;
            InstructionText = instructionText;
            InstructionTextTranslationId = instructionTextTranslationId;
            // Values is a single string rather than a list, so any option list arrives as one
            // piece of text with its own translation id.
            Values = values;
            ValuesTranslationId = valuesTranslationId;
            PreselectedText = preselectedText;
            PreselectedTextTranslationId = preselectedTextTranslationId;
        }
        
        /// <summary>
        /// Custom form field id
        /// </summary>
        /// <value>Custom form field id</value>
        [JsonProperty(PropertyName = "formFieldId")]
        public long? FormFieldId { get; set; }

        /// <summary>
        /// Gets or Sets FieldGuid
        /// </summary>
        [JsonProperty(PropertyName = "fieldGuid")]
        public string FieldGuid { get; set; }

        /// <summary>
        /// Gets or Sets Name
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or Sets NameTranslationId
        /// </summary>
        [JsonProperty(PropertyName = "name_Translation_Id")]
        public long? NameTranslationId { get; set; }

        /// <summary>
        /// Gets or Sets InstructionText
        /// </summary>
        [JsonProperty(PropertyName = "instructionText")]
        public string InstructionText { get; set; }

        /// <summary>
        /// Gets or Sets InstructionTextTranslationId
        /// </summary>
        [JsonProperty(PropertyName = "instructionText_Translation_Id")]
        public long? InstructionTextTranslationId { get; set; }

        /// <summary>
        /// Gets or Sets Values
        /// </summary>
        [JsonProperty(PropertyName = "values")]
        public string Values { get; set; }

        /// <summary>
        /// Gets or Sets ValuesTranslationId
        /// </summary>
        [JsonProperty(PropertyName = "values_Translation_Id")]
        public long? ValuesTranslationId { get; set; }

        /// <summary>
        /// Gets or Sets PreselectedText
        /// </summary>
        [JsonProperty(PropertyName = "preselectedText")]
        public string PreselectedText { get; set; }

        /// <summary>
        /// Gets or Sets PreselectedTextTranslationId
        /// </summary>
        [JsonProperty(PropertyName = "preselectedText_Translation_Id")]
        public long? PreselectedTextTranslationId { get; set; }
   }
}
