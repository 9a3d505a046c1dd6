/*
 * Ticket model built on a string-backed status holder, with priority kept as both a string and an
 * enum through paired setters. It carries SLA timing, merge, spam, task link and rating fields.
 * Most of these are nullable, so an absent value reads as null rather than false or zero. It also
 * holds lists of history, comments, attachments, followers and custom form fields, and a
 * TicketActions set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ZennoVex;
using ZennoVex.Extensions;
using ZennoVex.Services.App.Models.CustomForms;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tickets.Extended;
using ZennoVex.Services.App.Models.Tasks;

namespace ZennoVex.Services.App.Models.Tickets
{
    public class Ticket : StringStatusHolder<TicketStatus>
    {
        private string _priorityString;
        private TicketPriority _priority;

        public List<TicketGroup> TicketGroups { get; set; }

        public List<TicketRangeStatus> TicketRanges { get; set; }

        public List<int> SupportGroups { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// This setter writes _priority directly rather than through Priority, so the string is
        /// kept exactly as given and is not replaced by the enum name.
        /// </summary>
        public string PriorityString
        {
            get
            {
                return _priorityString;
            }

            set
            {
                _priorityString = value;
                _priority = _priorityString.ConvertToEnum<TicketPriority>();
            }
        }

        public TicketPriority Priority
        {
            get
            {
                return _priority;
            }

            // Setting the enum rewrites the string from its ToString, so the two agree after this
            // setter runs.
            set
            {
                _priority = value;
                _priorityString = _priority.ToString();
            }
        }

        public User Requester { get; set; }

        public User Agent { get; set; }

        public Location Location { get; set; }

        public SupportGroup SupportGroup { get; set; }

        public DateTime? InitialResponseAt { get; set; }

        public DateTime? InitialResponseDueAt { get; set; }

        public DateTime? ResolutionAt { get; set; }

        public DateTime? ResolutionDueAt { get; set; }

        public DateTime? DueDate { get; set; }

        public DateTime? LastActionDate { get; set; }

        public DateTime? CreatedAt { get; set; }

        public bool? ExcludeFromSla { get; set; }

        public long? PrimaryMergeTicketId { get; set; }

        public bool? IsPrimaryMergeTicket { get; set; }

        public bool? IsSpam { get; set; }

        public DateTime? ClosedAt { get; set; }

        public int? ResponseDueIn { get; set; }

        public int? ResolutionDueIn { get; set; }

        public bool? RespondedInTime { get; set; }

        public bool? ResolvedInTime { get; set; }

        public Location RequesterLocation { get; set; }

        public long? LoggedTime { get; set; }

        public int? Rating { get; set; }

        public bool? IsWaiting { get; set; }

        /// <summary>
        /// Rel holds a TicketActions set, which has one ActionDescription per ticket operation.
        /// </summary>
        public TicketActions Rel { get; set; }

        public bool? IsTaskTicket { get; set; }

        public long? TaskId { get; set; }

        public bool? IsOverdue { get; set; }

        /// <summary>
        /// PriorityStr is a separate plain property and is not linked to PriorityString or
        /// Priority.
        /// </summary>
        public string PriorityStr { get; set; }

        /// <summary>
        /// This is typed as a nullable long rather than a bool, so it holds a number.
        /// </summary>
        public long? IsCurrentUserTicketAgent { get; set; }

        public string UniqueGuid { get; set; }

        public bool? All { get; set; }

        public IList<BaseCustomFormField> CustomFields { get; set; }

        public string CustomFormGuid { get; set; }
        public IList<TicketHistory> History { get; set; }
        public IList<object> Merged { get; set; }
        public IList<Comment> Comments { get; set; }
        public IList<Attachment> Attachments { get; set; }
        public IList<User> Followers { get; set; }
    }
}
