/*
 * Holds an id, a name and a name translation id for JSON exchange through Newtonsoft.Json.
 */
using Newtonsoft.Json;
namespace ZennoVex.Services.Api.Models
{
    public class ZennoVexCommonCustomFormsCustomFormTranslationCustomFieldSectionTranslation
    {
        public ZennoVexCommonCustomFormsCustomFormTranslationCustomFieldSectionTranslation()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see
        /// cref="ZennoVexCommonCustomFormsCustomFormTranslationCustomFieldSectionTranslation" />
        /// class.
        /// </summary>
        /// <param name="id">Id.</param>
        /// <param name="name">Name.</param>
        /// <param name="nameTranslationId">NameTranslationId.</param>
        public ZennoVexCommonCustomFormsCustomFormTranslationCustomFieldSectionTranslation(long? id = default(long?), string name = default(string),
        long? nameTranslationId = default(long?))
        {
            Id = id;
            Name = name;
            NameTranslationId = nameTranslationId;
        }

        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// The JSON key is exactly name_Translation_Id, unlike the camelCase keys elsewhere, so the
        /// payload must use that spelling for the value to bind. A null here means no translation
        /// id was sent.
        /// </summary>
        [JsonProperty(PropertyName = "name_Translation_Id")]
        public long? NameTranslationId { get; set; }

    }
}
