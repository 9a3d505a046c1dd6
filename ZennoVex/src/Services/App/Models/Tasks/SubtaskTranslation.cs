/*
 * Holds one language's Title and Description for a Subtask, which copies the non-empty values over
 * its own.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.App.Models.Tasks
{
	public class SubtaskTranslation
	{
		[JsonProperty(PropertyName = "Title")]
		public string Title { get; set; }

		[JsonProperty(PropertyName = "Description")]
		public string Description { get; set; }
	}
}
