/*
 * Models one gallery survey response: its location, response guid, and when and by whom it was
 * completed. It also holds the list of custom field values and the requirement and distributed
 * task ids it belongs to. Newtonsoft.Json runs the parameterless constructor and then fills each
 * property from its JSON key.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using ZennoVex.Services.Api.Models.Common;

namespace ZennoVex.Services.Api.Models.Tasks
{
	public class GallerySurveyResultItemDto
	{
		/// <summary>
		/// Values starts as an empty list, so a response whose JSON leaves out "values" still gives
		/// callers a list rather than null.
		/// </summary>
		public GallerySurveyResultItemDto()
		{
			Values = new List<GalleryCustomFieldValueDto>();
		}

		[JsonProperty(PropertyName = "location")]
		public LocationDto Location { get; set; }

		[JsonProperty(PropertyName = "responseGuid")]
		public string ResponseGuid { get; set; }

		[JsonProperty(PropertyName = "completedAt")]
		public SharedDateDto CompletedAt { get; set; }

		[JsonProperty(PropertyName = "completedBy")]
		public GalleryUsedDto CompletedBy { get; set; }

		[JsonProperty(PropertyName = "values")]
		public List<GalleryCustomFieldValueDto> Values { get; set; }

		[JsonProperty(PropertyName = "completed")]
		public bool Completed { get; set; }

		[JsonProperty(PropertyName = "totalItems")]
		public long TotalItems { get; set; }

		[JsonProperty(PropertyName = "requirementId")]
		public long RequirementId { get; set; }

		[JsonProperty(PropertyName = "distrTaskId")]
		public long DistrTaskId { get; set; }

		[JsonProperty(PropertyName = "assignedTo")]
		public string AssignedTo { get; set; }
	}
}
