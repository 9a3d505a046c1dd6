/*
 * User-profile enumerations: the dashboard board and mobile module a user starts on, and the
 * notification types, destinations and recipient roles. Notification members carry Descriptions
 * written as snake_case or capitalised names. QuickTaskAsignedToOptions states whether a quick
 * task goes to a user or to a role at a location.
 */
using System.ComponentModel;

namespace ZennoVex.Services.App.Models.UserProfile
{
	/// <summary>
	/// Values are 0, 1, 2, 4, 5 and 6; no member has the value 3.
	/// </summary>
	[DefaultValue(DashboardBoards.MyTasks)]
	public enum DashboardBoards
	{
		MyTasks = 0x0,
		LocationTasks = 0x1,
		ReportingLocations = 0x2,
		KnowledgeBase = 0x4,
		OrganizationTools = 0x5,
		DepartmentTasks = 0x6
	}

	/// <summary>
	/// Numbered from 0 to 5 in order, with Dashboard at 0, so Dashboard is both the DefaultValue
	/// and default(MobileModules).
	/// </summary>
	[DefaultValue(MobileModules.Dashboard)]
	public enum MobileModules
	{
		Dashboard = 0x0,
		Task = 0x1,
		QuickWalk = 0x2,
		StoreVisit = 0x3,
		Calendar = 0x4,
		KnowledgeBase = 0x5
	}

	public enum NotificationDestinationType
	{
		None = 0,
		[Description("Web")]
		Web = 1,
		[Description("Email")]
		Email = 2,
		[Description("MobilePush")]
		MobilePush = 3,
		[Description("MobileInApp")]
		MobileInApp = 4
	}

	/// <summary>
	/// Descriptions are snake_case names that mostly mirror the member names. LocationTaskReopened
	/// is the exception: its Description is "distributed_task_reopened".
	/// </summary>
	public enum NotificationType
	{
		None = 0,
		[Description("quick_task_completed")]
		QuickTaskCompleted = 1,
		[Description("quick_task_comment_added")]
		QuickTaskCommented = 2,
		[Description("distributed_task_comment_added")]
		DistributedTaskCommented = 3,
		[Description("distributed_task_distributed")]
		DistributedTaskDistributed = 4,
		[Description("distributed_task_nudge")]
		DistributedTaskNudge = 5,
		[Description("quick_task_assigned")]
		QuickTaskAssigned = 6,
		[Description("multilevel_task_submitted_for_review")]
		MultiLevelTaskSubmittedForReview = 7,
		[Description("upcoming_calendar_event")]
		UpcomingEvent = 8,
		[Description("new_article_added_to_kbase")]
		NewArticleAddedToKbase = 9,
		[Description("kbase_article_updated")]
		KbaseArticleUpdated = 10,
		[Description("distributed_task_reopened")]
		LocationTaskReopened = 11,
		[Description("quick_task_reopened")]
		QuickTaskReopened = 12,
		[Description("task_overdue")]
		TaskIsOverdue = 13
	}

	/// <summary>
	/// Non-zero members are spaced in steps of 100, from Owner (100) to KB_Owner (500).
	/// </summary>
	public enum NotificationRecipientType
	{
		None = 0,
		[Description("owner")]
		Owner = 100,
		[Description("creator")]
		Creator = 200,
		[Description("assignee")]
		Assignee = 300,
		[Description("kb_article_viewer")]
		KB_Article_Viewer = 400,
		[Description("kbase_owner")]
		KB_Owner = 500
	}

	/// <summary>
	/// None is -1, so default(QuickTaskAsignedToOptions) is User (0), not the None that
	/// DefaultValue names.
	/// </summary>
	[DefaultValue(QuickTaskAsignedToOptions.None)]
	public enum QuickTaskAsignedToOptions
	{
		[Description("None")]
		None = -1,
		[Description("User")]
		User = 0,
		[Description("RoleLocation")]
		RoleLocation = 1
	}
}
