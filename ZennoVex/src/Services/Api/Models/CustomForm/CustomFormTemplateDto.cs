/*
 * Describes a custom form template: its GUID, name, description, translations keyed by string,
 * form type and list of field definitions.
 */
using System;
using System.Collections.Generic;
using ZennoVex.Models.CustomForms;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.CustomForm
{
    public class CustomFormTemplateDto
    {
        [JsonProperty(PropertyName = "guid")]
        public string Guid { get; set; } = null!;

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; } = null!;

        [JsonProperty(PropertyName = "description")]
        public string? Description { get; set; }

        [JsonProperty(PropertyName = "translation")]
        public IDictionary<string, CustomFormTranslationDto>? Translation { get; set; }

        /// <summary>
        /// Starts as CustomFormType.Tasks and is read and written under the key "type".
        /// </summary>
        [JsonProperty(PropertyName = "type")]
        public CustomFormType CustomFormType { get; set; } = CustomFormType.Tasks;

        /// <summary>
        /// Starts as an empty list. Under Newtonsoft's default object creation handling,
        /// deserialized fields are added to this existing list, and only an explicit JSON null
        /// makes it null.
        /// </summary>
        [JsonProperty(PropertyName = "fields")]
        public IList<CustomFormFieldDto> Fields { get; set; } = new List<CustomFormFieldDto>();
    }
}
