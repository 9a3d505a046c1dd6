/*
 * Gathers the data for a new ticket form: support groups, help text, a requestor flag and
 * selection, locations, and recent tickets as untyped objects.
 */
using ZennoVex.Services.App.Models.Common;
using System.Collections.Generic;

namespace ZennoVex.Services.App.Models.Tickets.NewTicket
{
    public class NewTicketSupportData
    {
        public IList<SupportGroup> SupportGroups { get; set; }

        public string HelpInfo { get; set; }

        public bool IsRequestor { get; set; }

        public string SelectedRequestor { get; set; }

        public IList<Location> Locations { get; set; }

        public IList<object> RecentTickets { get; set; }
    }
}
