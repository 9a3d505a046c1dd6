/*
 * Notification kinds with explicit numeric values that do not follow declaration order. A separate
 * Order attribute ranks them 0 to 5, with owner notification on distribution first and task
 * completion last. AutoNudge carries no Description.
 */
using System.ComponentModel;
using ZennoVex.Extensions;

namespace ZennoVex.Models.Common
{
    public enum NotificationTypeVm
    {
        [Order(5)]
		[Description("MobileNotifyMeWhenTaskIsCompleted")]
        NotifyQuickTaskCompleted = 201,

		[Order(4)]
		[Description("MobileNotifyAllReceiversWhenDistributed")]
		NotifyQuickTaskAssigned = 306,

		[Order(2)]
		[Description("MobileNotifyTaskOwnerIfOverdue")]
        NotifyTaskIsOverdue = 113,

		[Order(0)]
		[Description("MobileNotifyTaskOwnerWhenDistributed")]
		NotifyOwnerOnTaskDistribution = 104,

		[Order(1)]
		[Description("MobileNotifyAllReceiversWhenDistributed")]
		NotifyAssigneeOnTaskDistribution = 304,

		[Order(3)]
        AutoNudge = 305
    }
}
