/*
 * Bundles one form's translation header with lists of field and field-section translations into a
 * single JSON object keyed customForm, fields and fieldSections. Newtonsoft.Json serializes the
 * nested form and field objects recursively, using their own JsonProperty keys.
 */
using System.Collections.Generic;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ZennoVex.Services.Api.Models
{
    public class ZennoVexCommonCustomFormsCustomFormTranslationCustomFormTranslationDto
    {
        public ZennoVexCommonCustomFormsCustomFormTranslationCustomFormTranslationDto() { }

        /// <summary>
        /// The form object and both lists are stored by reference, not copied, so later changes to
        /// a caller's list also show up here.
        /// </summary>
        public ZennoVexCommonCustomFormsCustomFormTranslationCustomFormTranslationDto(ZennoVexCommonCustomFormsCustomFormTranslationCustomFormTranslation customForm = default(ZennoVexCommonCustomFormsCustomFormTranslationCustomFormTranslation), IList<ZennoVexCommonCustomFormsCustomFormTranslationCustomFieldTranslation> fields = default(IList<ZennoVexCommonCustomFormsCustomFormTranslationCustomFieldTranslation>), IList<ZennoVexCommonCustomFormsCustomFormTranslationCustomFieldSectionTranslation> fieldSections = default(IList<ZennoVexCommonCustomFormsCustomFormTranslationCustomFieldSectionTranslation>))
        {
            this.CustomForm = customForm;
            // A null list stays null and is not replaced with an empty one, so consumers must
            // check before iterating Fields or FieldSections.
            Fields = fields;
            FieldSections = fieldSections;
        }
        
        /// <summary>
        /// Gets or Sets CustomForm
        /// </summary>
        [JsonProperty(PropertyName = "customForm")]
        public ZennoVexCommonCustomFormsCustomFormTranslationCustomFormTranslation CustomForm { get; set; }

        /// <summary>
        /// Gets or Sets Fields
        /// </summary>
        [JsonProperty(PropertyName = "fields")]
        public IList<ZennoVexCommonCustomFormsCustomFormTranslationCustomFieldTranslation> Fields { get; set; }

        /// <summary>
        /// Gets or Sets FieldSections
        /// </summary>
        [JsonProperty(PropertyName = "fieldSections")]
        public IList<ZennoVexCommonCustomFormsCustomFormTranslationCustomFieldSectionTranslation> FieldSections { get; set; }
   }
}
