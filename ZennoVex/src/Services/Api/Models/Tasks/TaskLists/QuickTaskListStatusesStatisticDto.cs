/*
 * Status counts for the quick task list, read from JSON.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Tasks.TaskLists
{
	public class QuickTaskListStatusesStatisticDto
	{
		[JsonProperty(PropertyName = "distributed")]
		public int DistributedCount { get; set; }

		/// <summary>
		/// Named CompletedCount but bound to "completedInLast30Days", the key that
		/// QuickTasksStatusStatisticDto maps to CompletedInLast30DaysCount.
		/// </summary>
		[JsonProperty(PropertyName = "completedInLast30Days")]
		public int CompletedCount { get; set; }

		[JsonProperty(PropertyName = "closed")]
		public int ClosedCount { get; set; }

		[JsonProperty(PropertyName = "all")]
		public int AllCount { get; set; }
	}
}
