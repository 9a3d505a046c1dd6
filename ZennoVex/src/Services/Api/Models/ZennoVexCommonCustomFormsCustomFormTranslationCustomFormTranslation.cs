/*
 * Holds one custom form's translatable texts (name, description and confirmation message), each
 * paired with a nullable translation id. Newtonsoft.Json serializes it under the keys given in the
 * JsonProperty attributes. It is filled either through the parameterless constructor plus setters
 * or through the all-optional constructor. No validation runs, so any field may be null.
 */
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ZennoVex.Services.Api.Models
{
    public class ZennoVexCommonCustomFormsCustomFormTranslationCustomFormTranslation
    {
        /// <summary>
        /// Newtonsoft.Json calls this public parameterless constructor when deserializing, then
        /// fills each property through its public setter.
        /// </summary>
        public ZennoVexCommonCustomFormsCustomFormTranslationCustomFormTranslation() { }

        /// <summary>
        /// Every argument defaults to null, so callers can name only what they have. For example,
        /// passing only id: 5 and name: "X" leaves the other five values null, and with default
        /// serializer settings those are written as JSON nulls.
        /// </summary>
        public ZennoVexCommonCustomFormsCustomFormTranslationCustomFormTranslation(long? id = default(long?), string name = default(string), long? nameTranslationId = default(long?), string description = default(string), long? descriptionTranslationId = default(long?), string confirmationMessage = default(string), long? confirmationMessageTranslationId = default(long?))
        {
            Id = id;
            Name = name;
            // Translation-id keys use underscores on the wire (name_Translation_Id). Renaming the
            // C# property keeps the JSON key, but editing the attribute changes it.
            NameTranslationId = nameTranslationId;
            Description = description;
            DescriptionTranslationId = descriptionTranslationId;
            ConfirmationMessage = confirmationMessage;
            ConfirmationMessageTranslationId = confirmationMessageTranslationId;
        }
        
        /// <summary>
        /// Custom form id
        /// </summary>
        /// <value>Custom form id</value>
        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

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
        /// Gets or Sets Description
        /// </summary>
        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        /// <summary>
        /// Gets or Sets DescriptionTranslationId
        /// </summary>
        [JsonProperty(PropertyName = "description_Translation_Id")]
        public long? DescriptionTranslationId { get; set; }

        /// <summary>
        /// Gets or Sets ConfirmationMessage
        /// </summary>
        [JsonProperty(PropertyName = "confirmationMessage")]
        public string ConfirmationMessage { get; set; }

        /// <summary>
        /// Gets or Sets ConfirmationMessageTranslationId
        /// </summary>
        [JsonProperty(PropertyName = "confirmationMessage_Translation_Id")]
        public long? ConfirmationMessageTranslationId { get; set; }
   }
}
