using System.ComponentModel;

namespace ZennoVex.Services.App.Models.Common
{
	/// <summary>
	/// DefaultValue names None (2), but an uninitialized Order field holds 0, which is Descending.
	/// </summary>
	[DefaultValue(Order.None)]
	public enum Order
	{
		[Description("ScheduleDate")]
		Descending = 0,

		[Description("PercentComplete")]
		Ascending = 1,

		None = 2
	}
}
