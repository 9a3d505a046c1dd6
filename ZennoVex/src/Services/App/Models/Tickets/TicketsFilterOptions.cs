/*
 * Filter and sort settings for a ticket list, which default to the MySupportGroups group with
 * reporting locations included.
 */
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.App.Models.Tickets
{
    public class TicketsFilterOptions
    {
        /// <summary>
        /// RangeStatus has no initializer, so it starts at its type's default value.
        /// </summary>
        public TicketRangeStatus RangeStatus { get; set; }
        public TicketGroup Group { get; set; } = TicketGroup.MySupportGroups;
        public string SearchTerm { get; set; }
        public bool IsIncludeReportingLocations { get; set; } = true;
        public Location Location { get; set; }
        public SupportGroup SupportGroup { get; set; }
        public TicketSortType SortType { get; set; }
        public bool IsDesc { get; set; }
    }
}
