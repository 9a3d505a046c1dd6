/*
 * Use-by inspection enumerations: whether a category was inspected, the state of an inspection,
 * the action taken on a product, and the state a product ends up in.
 */
using System.ComponentModel;

namespace ZennoVex.Services.App.Models.UseBy
{
	[DefaultValue(InspectedCategoryAction.NotInspected)]
	public enum InspectedCategoryAction
	{
		NotInspected = 0,
		Inspected = 1
	}

	[DefaultValue(InspectionStatus.NotStarted)]
	public enum InspectionStatus
	{
		NotStarted = 0,
		InProgress = 1,
		AutoSubmitted = 2,
		ManualSubmitted = 3,
		Overdue = 4
	}

	/// <summary>
	/// Done is 0x64, which is 100 in decimal and well apart from the values 1 to 4. Unknown is 0,
	/// so it is both the DefaultValue and default(ProductAction).
	/// </summary>
	[DefaultValue(ProductAction.Unknown)]
	public enum ProductAction
	{
		EnterDate = 0x1,
		Reduce = 0x2,
		DiscardAndEnterDate = 0x3,
		OffShow = 4,
		Done = 0x64,
		Unknown = 0
	}

	[DefaultValue(ProductState.NotDone)]
	public enum ProductState
	{
		NotDone = 0,
		Done = 1,
		OffShow = 2,
		Reduced = 3
	}
}
