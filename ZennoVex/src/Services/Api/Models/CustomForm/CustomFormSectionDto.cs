/*
 * Groups custom form fields into a section with a name, sort order, field counts, completion
 * percentage and an optional average score.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using ZennoVex.Services.Api.Models.Common;

namespace ZennoVex.Services.Api.Models.CustomForm
{
    public class CustomFormSectionDto
    {
		[JsonProperty(PropertyName = "id")]
		public long? Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "numberOfFields")]
        public int? NumberOfFields { get; set; }

        /// <summary>
        /// PercentComplete, NumberOfFields and NumberOfCompletedFields are sent separately, and
        /// this type does not compute any of them from the others.
        /// </summary>
        [JsonProperty(PropertyName = "percentComplete")]
        public double? PercentComplete { get; set; }

        [JsonProperty(PropertyName = "fields")]
        public IList<CustomFormFieldFullDto> Fields { get; set; }

        [JsonProperty(PropertyName = "numberOfCompletedFields")]
        public int? NumberOfCompletedFields { get; set; }

		[JsonProperty(PropertyName = "hasAverageScore")]
		public bool? HasAverageScore { get; set; }

		/// <summary>
		/// Score maps to "averageScore" and is a non-nullable double, so a missing score reads as
		/// 0. Score alone cannot tell a real 0 from an absent one; HasAverageScore is sent
		/// alongside it.
		/// </summary>
		[JsonProperty(PropertyName = "averageScore")]
		public double Score { get; set; }

		[JsonProperty(PropertyName = "sortOrder")]
		public int SortOrder { get; set; }

    }
}
