using System.ComponentModel;
using ZennoVex.Resources;
using ZennoVex.Models.Common;

namespace ZennoVex.Models.Tickets
{
    /// <summary>
    /// The view side of TicketStatus, with the same values; Waiting is shown for a ticket that waits on its requester.
    /// </summary>
    public enum TicketStatusVm
    {
        [Status(AppImages.TicketStatusNew, AppStringKeys.MobileNew, true, true)]
        New = 0x1,

        [Status(AppImages.TicketStatusOpen, AppStringKeys.MobileOpen, true, true)]
        Open = 0x2,

        [Status(AppImages.TicketStatusReopened, AppStringKeys.MobileReopened, true, true)]
        Reopened = 0x3,

        [Status(AppImages.TicketStatusResolved, AppStringKeys.MobileResolved)]
        Resolved = 0x4,

        [Status(AppImages.TicketStatusClosed, AppStringKeys.MobileClosed)]
        Closed = 0x5,

        [Status(AppImages.TicketStatusWaiting, AppStringKeys.MobileWaiting, false, true)]
        Waiting = 0x6
    }

    /// <summary>
    /// The view side of TicketRangeStatus, with the same values.
    /// </summary>
    public enum TicketRangeStatusVm
    {
        [Description(AppStringKeys.MobileMyOpenTickets)]
        MyOpen = 0,

        [Description(AppStringKeys.MobileUnassigned)]
        Unassigned = 1,

        [Description(AppStringKeys.MobileOverdue)]
        Overdue = 2,

        [Description(AppStringKeys.MobileAllOpen)]
        AllOpen = 3,

        [Description(AppStringKeys.MobileWaiting)]
        Waiting = 4,

        [Description(AppStringKeys.MobileResolved)]
        Resolved = 5,

        [Description(AppStringKeys.MobileClosed)]
        Closed = 6
    }

    /// <summary>
    /// The view side of TicketSortType, with the same values.
    /// </summary>
    public enum TicketSortTypeVm
    {
        [Description(AppStringKeys.MobileDueDate)]
        DueDate = 0,

        [Description(AppStringKeys.MobileTitle)]
        Title = 1,

        [Description(AppStringKeys.MobileStatus)]
        Status = 2,

        [Description(AppStringKeys.MobilePriority)]
        Priority = 3,

        [Description(AppStringKeys.MobileLastAction)]
        LastAction = 4
    }
}
