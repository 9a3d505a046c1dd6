/*
 * Holds task settings tied to a custom field: a numeric id, the field's GUID as a string, a day
 * count, and a PredistrTitle and PredistrDescription.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.CustomForm
{
    public class CustomFormFieldTaskMetaDataDto
    {
        [JsonProperty(PropertyName = "id")]
        public long Id { get; set; }

        [JsonProperty(PropertyName = "customFieldGuid")]
        public string CustomFieldGuid { get; set; }

        /// <summary>
        /// This is a non-nullable int, so a missing key reads as 0.
        /// </summary>
        [JsonProperty(PropertyName = "numberOfDaysToDueDate")]
        public int NumberOfDaysToDueDate { get; set; }

        [JsonProperty(PropertyName = "predistrTitle")]
        public string PredistrTitle { get; set; }

        [JsonProperty(PropertyName = "predistrDescription")]
        public string PredistrDescription { get; set; }
    }
}
