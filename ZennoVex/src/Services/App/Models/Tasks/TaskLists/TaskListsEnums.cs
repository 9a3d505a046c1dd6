/*
 * Enumerations for task lists: the sort columns, status filters and type filters for advanced,
 * quick and recurring task lists, plus recurrence labels. Most members carry a Description holding
 * a short lower-case or resource-style text that differs from the member name in several places.
 * The file also declares IAssigneeDisplayOptions, which exposes the assignee a list item displays.
 */
using System.ComponentModel;

namespace ZennoVex.Services.App.Models.Tasks.TaskLists
{
	[DefaultValue(AdvancedTaskListSortingType.DueDate)]
	public enum AdvancedTaskListSortingType
	{
		/// <summary>
		/// Some Descriptions do not match the member name: Subtasks maps to "tasks" and Assignee
		/// maps to "role".
		/// </summary>
		[Description("id")]
		Id = 0,
		[Description("title")]
		Title = 1,
		[Description("owner")]
		Owner = 2,
		[Description("workeffort")]
		WorkEffort = 3,
		[Description("tasks")]
		Subtasks = 4,
		[Description("priority")]
		Priority = 5,
		[Description("role")]
		Assignee = 6,
		[Description("duedate")]
		DueDate = 7,
		[Description("updated")]
		Updated = 8,
		[Description("distributionDate")]
		DistributionDate = 9
	}

	/// <summary>
	/// Draft through AwaitingReview have the same numbers as the matching CorporateTaskStatus
	/// members (1, 2, 4, 8, 16, 32). At 64, however, this enum has Template where
	/// CorporateTaskStatus has Completed, so a cast maps Completed to Template. AllMobile (-100)
	/// and ScheduledTasks (-1) sit outside the power-of-two range.
	/// </summary>
	[DefaultValue(AdvancedTaskStatus.Draft)]
	public enum AdvancedTaskStatus
	{
		AllMobile = -100,
		ScheduledTasks = -1,
		Draft = 0x1,
		ReadyToDistribute = 0x2,
		Distributed = 0x4,
		Closed = 0x8,
		Reopened = 0x10,
		AwaitingReview = 0x20,
		Template = 0x40,
		Closed30 = 0x80
	}

	[DefaultValue(AdvancedTaskType.All)]
	public enum AdvancedTaskType
	{
		All = -1,
		Roles = 0,
		Users = 1,
		StoreVisits = 2
	}


	[DefaultValue(QuickTaskListSortingType.DueDate)]
	public enum QuickTaskListSortingType
	{
		[Description("id")]
		Id = 0,
		[Description("title")]
		Title = 1,
		[Description("assigned")]
		Assignee = 2,
		[Description("priority")]
		Priority = 3,
		[Description("duedate")]
		DueDate = 4,
		[Description("distributionDate")]
		DistributionDate = 5
	}

	[DefaultValue(QuickTaskListStatus.Distributed)]
	public enum QuickTaskListStatus
	{
		/// <summary>
		/// CompletedInLast30Days carries the Description "Completed". Canceled has no Description,
		/// and neither does All.
		/// </summary>
		All = -1,
		[Description("Distributed")]
		Distributed = 0,
		[Description("Completed")]
		CompletedInLast30Days = 1,
		[Description("Closed")]
		Closed = 2,
		Canceled = 3
	}

	[DefaultValue(QuickTaskType.All)]
	public enum QuickTaskType
	{
		All = -1,
		Role = 0,
		User = 1,
		VisitFollowUp = 0x2,
		QuickWalk = 3
	}

	/// <summary>
	/// Each Description is the member name with a Mobile prefix.
	/// </summary>
	public enum RecurringFrequenciesVm
	{
		[Description("MobileDaily")]
		Daily = 1,
		[Description("MobileWeekly")]
		Weekly = 2,
		[Description("MobileMonthly")]
		Monthly = 3,
		[Description("MobileYearly")]
		Yearly = 4
	}

	/// <summary>
	/// NextDist uses the Description "NextDistrDate", which is mixed case, unlike the lower-case
	/// sort texts above it.
	/// </summary>
	[DefaultValue(RecurringTaskListSortingType.Id)]
	public enum RecurringTaskListSortingType
	{
		[Description("id")]
		Id = 0,
		[Description("title")]
		Title = 1,
		[Description("owner")]
		Owner = 2,
		[Description("workeffort")]
		WorkEffort = 3,
		[Description("priority")]
		Priority = 4,
		[Description("role")]
		Role = 5,
		[Description("frequency")]
		Frequency = 6,
		[Description("NextDistrDate")]
		NextDist = 7
	}

	/// <summary>
	/// The values 1, 2, 4 and 8 are powers of two, but the enum is not marked Flags. Draft, the
	/// declared default, is not the zero value, so default(RecurringTaskListStatus) is 0, which no
	/// member holds.
	/// </summary>
	[DefaultValue(RecurringTaskListStatus.Draft)]
	public enum RecurringTaskListStatus
	{
		[Description("Drafts")]
		Draft = 1,
		[Description("Active")]
		Active = 2,
		[Description("OnHold")]
		OnHold = 4,
		[Description("Complete")]
		Complete = 8
	}

	/// <summary>
	/// Exposes the assignee that a task list item displays, which callers can read and replace.
	/// </summary>
	public interface IAssigneeDisplayOptions
	{
		ZennoVex.Services.App.Models.Common.Assignee AssignedTo { get; set; }
	}
}
