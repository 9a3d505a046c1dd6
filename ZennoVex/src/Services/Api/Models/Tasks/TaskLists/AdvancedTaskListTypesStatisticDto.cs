/*
 * Counts advanced-list tasks by type (role, user and store visit) plus an "all" figure, read from
 * short JSON keys.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Tasks.TaskLists
{
	public class AdvancedTaskListTypesStatisticDto
	{
		[JsonProperty(PropertyName = "roles")]
		public int RoleTasksCount { get; set; }

		[JsonProperty(PropertyName = "users")]
		public int UserTasksCount { get; set; }

		[JsonProperty(PropertyName = "storeVisits")]
		public int StoreVisitTasksCount { get; set; }

		[JsonProperty(PropertyName = "all")]
		public int AllCount { get; set; }
	}
}
