/*
 * One entry of a ticket's history: who acted, when, any attachments, the entry texts, and the
 * logged time. The logged time is parsed from TimeLogText and then formatted for display.
 */
using System;
using System.Collections.Generic;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using Xamarin.Forms;

namespace ZennoVex.Models.Tickets
{
    public class TicketHistoryVm : IdVm
    {
        public FollowerVm User { get; set; }
        public IList<AttachmentVm> Attachments { get; set; }
        public DateTime? CreatedAt { get; set; }
        public string Text { get; set; }
        public string ActivityText { get; set; }
        public string SummaryText { get; set; }
        public string TimeLogText { get; set; }

        public string TicketAction { get; set; }

        public string Name => User?.Name ?? string.Empty;

        /// <summary>
        /// A null TimeLogText yields 0; the parsing itself is done by ToInt.
        /// </summary>
        public int TimeLogged => TimeLogText?.ToInt() ?? 0;

        public string TimeLoggedString => TimeLogged.ToTicketTimeLogged();
    }
}
