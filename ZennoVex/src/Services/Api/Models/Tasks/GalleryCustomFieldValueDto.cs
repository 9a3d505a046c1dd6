/*
 * Carries one custom field value in two JSON forms: a raw "value" string and a "valueText" string.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Tasks
{
	public class GalleryCustomFieldValueDto
	{
		[JsonProperty(PropertyName = "value")]
		public string Value { get; set; }

		[JsonProperty(PropertyName = "valueText")]
		public string ValueText { get; set; }
	}
}
