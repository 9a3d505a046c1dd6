/*
 * Describes one custom field of a gallery form, holding its guid, display name and CustomFieldType
 * under camelCase JSON keys.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Tasks
{
	public class GalleryCustomFieldDto
	{
		[JsonProperty(PropertyName = "guid")]
		public string Guid { get; set; }

		[JsonProperty(PropertyName = "name")]
		public string Name { get; set; }

		[JsonProperty(PropertyName = "fieldType")]
		public CustomFieldType FieldType { get; set; }
	}
}
