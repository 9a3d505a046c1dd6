/*
 * Carries one section of a store-visit custom form as JSON: its id and name, the custom field
 * models it holds, completion counts and percent, a score and a sort position, each bound to a
 * camelCase key by a Newtonsoft attribute.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models
{
    public class ZennoVexApiModelsStoreVisitsCustomFormSectionModel
    {
        public ZennoVexApiModelsStoreVisitsCustomFormSectionModel()
        {
        }

        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "numberOfFields")]
        public int? NumberOfFields { get; set; }

        [JsonProperty(PropertyName = "percentComplete")]
        public double? PercentComplete { get; set; }

        [JsonProperty(PropertyName = "fields")]
        public IList<ZennoVexApiModelsCustomFormsCustomFieldModel> Fields { get; set; }

        [JsonProperty(PropertyName = "numberOfCompletedFields")]
        public int? NumberOfCompletedFields { get; set; }

        /// <summary>
        /// The JSON key averageScore maps to Score. Because it is a non-nullable double, an absent
        /// key leaves 0, unlike the nullable counts above.
        /// </summary>
        [JsonProperty(PropertyName = "averageScore")]
        public double Score { get; set; }

        [JsonProperty(PropertyName = "sortOrder")]
        public int SortOrder { get; set; }
    }
}
