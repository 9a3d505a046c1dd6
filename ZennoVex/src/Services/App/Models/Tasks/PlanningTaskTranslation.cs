/*
 * Shapes the translated text of a recurring task as JSON. There is one entry for the task's title
 * and description, a list of the same shape for its subtasks, and a list of requirement titles
 * each tagged with Id and Type. These classes hold data only.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using ZennoVex.Services.App.Models.Tasks.Requirements;

namespace ZennoVex.Services.App.Models.Tasks
{

	public class RecurringTranslation
	{
		[JsonProperty(PropertyName = "Task")]
		public RecurringTaskTranslation Task { get; set; }

		[JsonProperty(PropertyName = "SubTasks")]
		public IList<RecurringTaskTranslation> SubTasks { get; set; }

		[JsonProperty(PropertyName = "Requirements")]
		public IList<RecurringTaskRequirementTranslation> Requirements { get; set; }
	}

	public class RecurringTaskRequirementTranslation
	{
		[JsonProperty(PropertyName = "Id")]
		public long Id { get; set; }

		[JsonProperty(PropertyName = "Type")]
		public RequirementType Type { get; set; }

		[JsonProperty(PropertyName = "Title")]
		public string Title { get; set; }

		/// <summary>
		/// Nullable; stays null when the key is missing.
		/// </summary>
		[JsonProperty(PropertyName = "Title_Translation_Id")]
		public long? Title_Translation_Id { get; set; }
	}

	public class RecurringTaskTranslation
	{
		[JsonProperty(PropertyName = "Title")]
		public string Title { get; set; }

		[JsonProperty(PropertyName = "Description")]
		public string Description { get; set; }
	}
}
