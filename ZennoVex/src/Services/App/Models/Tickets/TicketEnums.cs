/*
 * Ticket enumerations: which group of tickets to show, ticket status and status ranges, priority,
 * and the sort column.
 */
using System.ComponentModel;

namespace ZennoVex.Services.App.Models.Tickets
{
	public enum TicketGroup
	{
		None = 0,
		MySupportGroups = 1,
		MyRequestedTickets = 2,
		MyLocationTickets = 3,
		AllSupportGroups = 4
	}

	/// <summary>
	/// Values run consecutively from 1 to 5. DefaultValue names New (1), while
	/// default(TicketStatus) is 0, which no member holds.
	/// </summary>
	[DefaultValue(TicketStatus.New)]
	[System.Flags]
	public enum TicketStatus
	{
		New = 0x1,
		Open = 0x2,
		Reopened = 0x3,
		Resolved = 0x4,
		Closed = 0x5
	}

	public enum TicketRangeStatus
	{
		MyOpen = 0,
		Unassigned = 1,
		Overdue = 2,
		AllOpen = 3,
		Waiting = 4,
		Resolved = 5,
		Closed = 6,
		ByIds = 7,
		New = 8
	}

	/// <summary>
	/// Each Description holds a Mobile-prefixed name rather than the member name; None is -1 and
	/// the other members run from 1 to 4.
	/// </summary>
	public enum TicketPriority
	{
		[Description("MobileNone")]
		None = -1,
		[Description("MobileTaskPriorityLow")]
		Low = 1,
		[Description("MobileTaskPriorityMedium")]
		Medium = 2,
		[Description("MobileTaskPriorityHigh")]
		High = 3,
		[Description("MobileUrgent")]
		Urgent = 4
	}

	public enum TicketSortType
	{
		DueDate = 0,
		Title = 1,
		Status = 2,
		Priority = 3,
		LastAction = 4
	}
}
