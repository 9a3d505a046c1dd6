/*
 * The type of a task requirement and whether that requirement has been completed.
 */
using System.ComponentModel;

namespace ZennoVex.Services.App.Models.Tasks.Requirements
{
	/// <summary>
	/// DefaultValue names Unknown (7), but the attribute does not change the zero value, so
	/// default(RequirementType) is still None (0). The same holds for RequirementStatus, whose
	/// default is NotCompleted (0) rather than Unknown (2).
	/// </summary>
	[DefaultValue(RequirementType.Unknown)]
	public enum RequirementType
	{
		None = 0,
		CustomForm = 1,
		QualityRating = 2,
		ActualWorkEffort = 3,
		Comment = 4,
		FileUpload = 5,
		TaskAssignee = 6,
		Unknown = 7
	}

	[DefaultValue(RequirementStatus.Unknown)]
	public enum RequirementStatus
	{
		NotCompleted = 0,
		Completed = 1,
		Unknown = 2
	}
}
