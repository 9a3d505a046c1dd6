/*
 * Records one ticket history entry: the user, attachments and creation time, plus separate text
 * fields for the entry, activity, summary, time log and ticket action.
 */
using System;
using System.Collections.Generic;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.App.Models.Tickets.Extended
{
    public class TicketHistory
    {
        public User User { get; set; }
        public IList<Attachment> Attachments { get; set; }
        public DateTime? CreatedAt { get; set; }
        public string Text { get; set; }
        public string ActivityText { get; set; }
        public string SummaryText { get; set; }
        public string TimeLogText { get; set; }
        public string TicketAction { get; set; }
    }
}
