/*
 * Enumerations describing tasks: the statuses of corporate, distributed, quick, team, sub- and
 * recurring tasks, priority levels, the kinds of task and of distribution, how recurrence stops
 * and repeats, and the unified status, type and resolution values. Many of these enums use powers
 * of two, but only DistributionType is marked Flags. The file also declares IAbstractTask, the
 * minimal shape of a task: title, optional due date and creator.
 */
using System.ComponentModel;

namespace ZennoVex.Services.App.Models.Tasks
{
	/// <summary>
	/// ScheduledToDistribute sits at -1, outside the 1 to 64 range of powers of two that the other
	/// non-zero members use.
	/// </summary>
	[DefaultValue(CorporateTaskStatus.None)]
	public enum CorporateTaskStatus
	{
		None = 0,
		Draft = 1,
		ReadyToDistribute = 2,
		ScheduledToDistribute = -1,
		Distributed = 0x4,
		Closed = 0x8,
		Reopened = 16,
		AwaaitingReview = 32,
		Completed = 0x40
	}

	[DefaultValue(DistributedTaskStatus.None)]
	public enum DistributedTaskStatus
	{
		None = 0,
		NotComplete = 1,
		Complete = 2,
		NA = 4,
		ForceClosed = 8
	}

	public enum DistributionLocations
	{
		AllLocations = 0,
		OnlySomeLocations = 1,
		UseSaved = 2
	}

	[DefaultValue(Priority.None)]
	public enum Priority
	{
		/// <summary>
		/// All (15) equals Low | Normal | High | Critical (1 + 2 + 4 + 8), even though the enum is
		/// not marked Flags. None is -1, so default(Priority) is 0, a value that no member holds.
		/// </summary>
		None = -1,
		Low = 1,
		Normal = 2,
		High = 4,
		Critical = 8,
		All = 15
	}

	[DefaultValue(QuickTaskStatus.None)]
	public enum QuickTaskStatus
	{
		None = 0,
		/// <summary>
		/// NotComplete is the only member with the Status attribute; its arguments are passed by
		/// position.
		/// </summary>
		[global::ZennoVex.Models.Common.Status(null, null, true, false, false)]
		NotComplete = 0x1,
		Complete = 0x2,
		NA = 0x4,
		ForceClosed = 8,
		Terminated = 16
	}

	[DefaultValue(SubtaskStatus.None)]
	public enum SubtaskStatus
	{
		None = 0,
		Open = 1,
		Closed = 2,
		Archive = 4
	}

	public enum TaskTypes
	{
		None = 0,
		RoleTask = 1,
		UserTask = 2,
		QuickTask = 3,
		StoreVisitTask = 4,
		QuickWalkTask = 5,
		CommunicationsTask = 6,
		VisitFollowUpTask = 7,
		ValidationTask = 8,
		IndividualTask = 9,
		RecurringTask = 10
	}

	public enum DistributionStatus
	{
		None = 0,
		Requested = 1,
		InProgress = 2,
		Distributed = 3,
		Error = 4,
		Failed = 5
	}

	/// <summary>
	/// None is -1 here, so default(TeamTaskStatus) is Distributed (0), not the None that
	/// DefaultValue names; TeamTaskAssigneeStatus below likewise defaults to Open (0).
	/// </summary>
	[DefaultValue(TeamTaskStatus.None)]
	public enum TeamTaskStatus
	{
		None = -1,
		Distributed = 0,
		Closed = 1,
		Reopened = 2,
		Overdue = 3,
		Completed = 4
	}

	[DefaultValue(TeamTaskAssigneeStatus.None)]
	public enum TeamTaskAssigneeStatus
	{
		None = -1,
		Open = 0,
		Completed = 1,
		Overdue = 2
	}

	[DefaultValue(UnifiedTaskResolution.All)]
	public enum UnifiedTaskResolution
	{
		All = 0,
		NotComplete = 1,
		Complete = 2,
		NotApplicable = 4,
		Closed = 8
	}

	[DefaultValue(UnifiedTaskStatus.All)]
	public enum UnifiedTaskStatus
	{
		All = 0,
		Open = 1,
		Closed = 2,
		Completed = 3
	}

	public enum UnifiedTaskSubType
	{
		None = 0,
		StoreVisit = 1,
		QuickWalk = 2
	}

	public enum UnifiedTaskType
	{
		Unsupported = 0,
		Quick = 1,
		Distributed = 2,
		Communication = 3,
		Validation = 4,
		MultiLevel = 5,
		Subtask = 6,
		StoreVisitTask = 7,
		QuickWalkTask = 8,
		VisitFollowUpTask = 9
	}

	/// <summary>
	/// Uses the same numbers 1, 2, 4 and 8 as Priority, but names the value 2 Medium where Priority
	/// names it Normal.
	/// </summary>
	public enum TaskPriorities
	{
		Low = 0x1,
		Medium = 0x2,
		High = 0x4,
		Critical = 0x8
	}

	/// <summary>
	/// Implicit values: None is 0, Advanced is 1 and Quick is 2.
	/// </summary>
	public enum TaskType
	{
		None,
		Advanced,
		Quick
	}

	public enum DistributionTarget
	{
		[Description("roles")]
		Roles = 0,
		[Description("users")]
		Users = 1
	}

	/// <summary>
	/// Each member's Description holds the lower-case text form of its name.
	/// </summary>
	[System.Flags]
	public enum DistributionType
	{
		[Description("location")]
		Location = 0x0,
		[Description("individual")]
		Individual = 0x1,
		[Description("communication")]
		Communication = 0x2,
		[Description("user")]
		User = 0x3
	}

	/// <summary>
	/// Shape shared by task models: a title, an optional due date, and the creating user.
	/// </summary>
	public interface IAbstractTask
	{
		string Title { get; set; }
		System.DateTime? DueDate { get; set; }
		ZennoVex.Services.App.Models.Common.User Creator { get; set; }
	}

	public enum QuickWalkTaskType
	{
		None = 0,
		Photo = 1,
		Gallery = 2,
		Text = 3,
		Voice = 4
	}

	/// <summary>
	/// How recurring distribution ends: never, after a number of times, or on a date.
	/// </summary>
	public enum StopDistribution
	{
		Never = 1,
		AfterTimes = 2,
		OnDate = 3
	}

	public enum RecurringTaskStatus
	{
		None = 0,
		Draft = 1,
		Active = 2
	}

	/// <summary>
	/// Numbered 1 to 4, the same as RecurringFrequenciesVm, so a cast between the two keeps Daily
	/// mapped to Daily and so on.
	/// </summary>
	public enum RecurringFrequencies
	{
		Daily = 1,
		Weekly = 2,
		Monthly = 3,
		Yearly = 4
	}
}
