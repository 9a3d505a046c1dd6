using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZennoVex.Services.App.Models.Tasks
{
	/// <summary>
	/// Information entity used to return list of generated schedules to give a preview.
	/// Relies on business logic.
	/// </summary>
	public class RecurringSchedule
	{
		[JsonProperty(PropertyName = "ScheduledEntries")]
		public IList<ScheduledEntry> ScheduledEntries { get; set; }
	}

	/// <summary>
	/// Single schedule entry.
	/// </summary>
	public class ScheduledEntry
	{
		/// <summary>
		/// No JsonProperty attributes, so JSON uses the property names as is.
		/// </summary>
		public DateTime? DistributeOn { get; set; }
		public DateTime? DueDate { get; set; }
		public DateTime? StartDate { get; set; }
	}
}
