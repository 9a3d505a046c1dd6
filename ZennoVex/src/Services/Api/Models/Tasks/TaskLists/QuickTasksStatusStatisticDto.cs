/*
 * Reads quick task status counts from the keys distributed, completedInLast30Days, closed and all,
 * matching QuickTaskListStatusesStatisticDto key for key.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Tasks.TaskLists
{
	public class QuickTasksStatusStatisticDto
	{
		[JsonProperty(PropertyName = "distributed")]
		public int DistributedCount { get; set; }

		[JsonProperty(PropertyName = "completedInLast30Days")]
		public int CompletedInLast30DaysCount { get; set; }

		[JsonProperty(PropertyName = "closed")]
		public int ClosedCount { get; set; }

		[JsonProperty(PropertyName = "all")]
		public int AllCount { get; set; }
	}
}
