/*
 * Enums for platform support, server support levels, sorting, entity kinds and workflow names.
 * Several carry DefaultValue attributes, which are metadata only and do not change what default(T)
 * yields.
 */
using System.ComponentModel;

namespace ZennoVex.Services.App.Models.Common
{
	[DefaultValue(SupportMobilePlatforms.None)]
	public enum SupportMobilePlatforms
	{
		None = 0,
		Ios = 1,
		Android = 1,
	}

	/// <summary>
	/// default(SupportLevels) is 0, which matches no member; None is -1.
	/// </summary>
	[DefaultValue(SupportLevels.None)]
	public enum SupportLevels
	{
		None = -1,
		Unsupported = 0x1,
		Supported = 0x2,
		Deprecated = 0x3,
		ServerObsolete = 0xA,
	}
	
	[DefaultValue(StoreVisitSortType.ScheduleDate)]
	public enum StoreVisitSortType
	{
		/// <summary>
		/// Each Description holds a field name that can differ from the member name, e.g. Score
		/// carries "AverageScore".
		/// </summary>
		[Description("ScheduleDate")]
		ScheduleDate = 0,
		[Description("AverageScore")]
		Score = 1,
		[Description("PercentComplete")]
		Complete = 2,
		[Description("CustomFormName")]
		VisitType = 3,
		[Description("IsSelfVisit")]
		SelfVisit = 4,
		[Description("IsPrivateVisit")]
		PrivateVisit = 5,
		[Description("LocationName")]
		Location = 6,
		[Description("ConductorName")]
		Conductor = 7,
		[Description("ReceiverName")]
		Receiver = 8,
		[Description("Status")]
		Status = 9
	}
	
	[DefaultValue(TaskSortingType.DueDate)]
	public enum TaskSortingType
	{
		DueDate = 0,
		WorkEffort = 1,
		Priority = 2,
		Tag = 3
	}
	
	/// <summary>
	/// Values come in groups: tasks 1 to 7, discussions 20 and 21, custom forms 40, articles 60 to
	/// 62, store visit 70.
	/// </summary>
	public enum TtEntityType
	{
		Unknown = 0,
		TaskPredistr = 1,
		TaskDistr = 2,
		TaskPredistrSubtask = 3,
		TaskDistrSubtask = 4,
		TaskMultilevel = 5,
		TaskQuickwalk = 6,
		TaskRecurr = 7,
		DiscussionPredistr = 0x14,
		DiscussionDistr = 0x15,
		CustomForms = 0x28,
		Article = 0x3C,
		ArticleKb = 0x3D,
		ArticleNews = 0x3E,
		StoreVisit = 0x46
	}
	
	public enum WorkflowEntityTypes
	{
		Corporate = 0,
		CorporateQuickTask = 1,
		StoreVisit = 2
	}
	
	/// <summary>
	/// WorkflowStatus maps these by name, so renaming a member changes the text it produces.
	/// </summary>
	public enum WorkflowProcessNames
	{
		TaskDistributionWorkflow = 0,
		TaskEditWorkflow = 1,
		TaskRecallWorkflow = 2,
		TaskForceCloseWorkflow = 3,
		TaskReopenWorkflow = 4,
		TaskDeleteWorkflow = 5
	}
}
