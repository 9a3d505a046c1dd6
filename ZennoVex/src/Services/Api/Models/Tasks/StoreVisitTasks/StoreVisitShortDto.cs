/*
 * Minimal store visit reference with its numeric id and name for JSON exchange.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Tasks.StoreVisitTasks
{
	public class StoreVisitShortDto
	{
		[JsonProperty(PropertyName = "id")]
		public long Id { get; set; }

		[JsonProperty(PropertyName = "name")]
		public string Name { get; set; }
	}
}
