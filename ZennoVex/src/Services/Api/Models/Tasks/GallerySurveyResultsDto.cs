/*
 * Holds gallery survey results for one form: the custom field definitions in Fields, the responses
 * in Items, two totals and the form guid.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using ZennoVex.Services.Api.Models.Common;

namespace ZennoVex.Services.Api.Models.Tasks
{
	public class GallerySurveyResultsDto
	{
		/// <summary>
		/// Both lists start empty, so a payload that omits "fields" or "items" yields empty lists
		/// instead of null.
		/// </summary>
		public GallerySurveyResultsDto()
		{
			Items = new List<GallerySurveyResultItemDto>();
			Fields = new List<GalleryCustomFieldDto>();
		}

		[JsonProperty(PropertyName = "fields")]
		public List<GalleryCustomFieldDto> Fields { get; set; }

		[JsonProperty(PropertyName = "items")]
		public List<GallerySurveyResultItemDto> Items { get; set; }

		[JsonProperty(PropertyName = "totalSurveyResults")]
		public long TotalSurveyResults { get; set; }

		[JsonProperty(PropertyName = "totalItems")]
		public long TotalItems { get; set; }

		[JsonProperty(PropertyName = "formGuid")]
		public string FormGuid { get; set; }
	}
}
