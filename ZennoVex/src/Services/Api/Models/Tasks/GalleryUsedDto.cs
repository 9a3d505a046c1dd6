/*
 * Identifies a user by id, name, email and full name; GallerySurveyResultItemDto uses it for
 * CompletedBy.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Tasks
{
	public class GalleryUsedDto
	{
		[JsonProperty(PropertyName = "id")]
		public long Id { get; set; }

		[JsonProperty(PropertyName = "name")]
		public string Name { get; set; }

		[JsonProperty(PropertyName = "email")]
		public string Email { get; set; }

		[JsonProperty(PropertyName = "fullName")]
		public string FullName { get; set; }
	}
}
