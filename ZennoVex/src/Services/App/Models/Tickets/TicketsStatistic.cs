/*
 * Holds ticket counts for unassigned, overdue, my open, all open, waiting, resolved, closed and
 * new tickets, plus overdue counts for my open and unassigned tickets. Each count is nullable, so
 * a missing count reads as null rather than zero.
 */
using ZennoVex.Services.App.Models.Tasks;

namespace ZennoVex.Services.App.Models.Tickets
{
    public class TicketsStatistic
    {
        public long? UnassignedTicketsCount { get; set; }

        public long? OverdueTicketsCount { get; set; }

        public long? MyOpenTicketsCount { get; set; }

        public long? AllOpenTicketsCount { get; set; }

        public long? WaitingTicketsCount { get; set; }

        public long? ResolvedTicketsCount { get; set; }

        public long? ClosedTicketsCount { get; set; }

        public long? NewTicketsCount { get; set; }

        public long? MyOpenOverdueCount { get; set; }

        public long? UnassignedOverdueCount { get; set; }
    }
}
