/*
 * Quick-walk status as a flags enum. All (7) is Draft | Submitted | Closed, that is 1 + 2 + 4.
 * NotCreated (-1) has every bit set.
 */
using System;
using System.ComponentModel;

namespace ZennoVex.Services.App.Models.QuickWalks
{
	[DefaultValue(QuickWalkStatus.None)]
	[Flags]
	public enum QuickWalkStatus
	{
		All = 7,
		[Description("draft")]
		Draft = 1,
		[Description("submitted")]
		Submitted = 2,
		[Description("closed")]
		Closed = 4,
		NotCreated = -1,
		None = 0
	}
}
