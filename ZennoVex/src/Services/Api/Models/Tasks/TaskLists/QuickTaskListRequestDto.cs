using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Tasks.TaskLists
{
	/// <summary>
	/// Filter, sort and paging request for the quick task list; a subset of TaskListRequestDto with
	/// the same keys.
	/// </summary>
	public class QuickTaskListRequestDto
	{
		/// <summary>
		/// Gets or sets the status.
		/// </summary>
		[JsonProperty(PropertyName = "Status")]
		public int Status { get; set; }

		/// <summary>
		/// Gets or sets the task type.
		/// </summary>
		[JsonProperty(PropertyName = "Type")]
		public int Type { get; set; }

		/// <summary>
		/// Gets or sets the assigned to.
		/// </summary>
		[JsonProperty(PropertyName = "AssignedTo")]
		public long AssignedTo { get; set; }

		/// <summary>
		/// Gets or sets the order by column.
		/// </summary>
		[JsonProperty(PropertyName = "OrderBy")]
		public string OrderBy { get; set; }

		/// <summary>
		/// Gets or sets the value indicating whether to sort in descending order.
		/// </summary>
		[JsonProperty(PropertyName = "IsDesc")]
		public bool IsDesc { get; set; }

		/// <summary>
		/// Gets or sets the skipping number.
		/// </summary>
		[JsonProperty(PropertyName = "Skip")]
		public int Skip { get; set; }

		/// <summary>
		/// Gets or sets the take number.
		/// </summary>
		[JsonProperty(PropertyName = "Take")]
		public int Take { get; set; }

		/// <summary>
		/// Gets or sets the search.
		/// </summary>
		[JsonProperty(PropertyName = "Search")]
		public string Search { get; set; }
	}
}
