/*
 * Ten sort keys for store visits, numbered 0 to 9 in declaration order from ScheduleDate to
 * Status. Each carries a Description string, and reordering the members changes their numbers.
 */
using System.ComponentModel;
using ZennoVex.Extensions;

namespace ZennoVex.Models.Common
{
    public enum StoreVisitSortTypeVm
    {
		[Description("MobileScheduledDate")]
		ScheduleDate,

		[Description("MobileScore")]
		Score,

		[Description("MobileComplete")]
		Complete,

		[Description("MobileVisitType")]
		VisitType,

		[Description("MobileSelfVisit")]
		SelfVisit,

		[Description("MobilePrivateVisit")]
		PrivateVisit,

		[Description("MobileLocation")]
		Location,

		[Description("MobileConductor")]
		Conductor,

		[Description("MobileReceiver")]
		Receiver,

		[Description("MobileStatus")]
		Status,
    }
}
