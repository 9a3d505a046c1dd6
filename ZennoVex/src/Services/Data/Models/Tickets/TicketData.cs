/*
 * Persists one support ticket as a Realm object. Scalar fields map to Realm columns, and nested
 * data such as requestor, agent, history and attachments is kept as serialized JSON text. Two
 * instances count as equal when their Id values match, whatever their other fields hold.
 */
using Realms;
using System;
using System.Collections.Generic;

namespace ZennoVex.Services.Data.Models.Tickets
{
    public class TicketData : RealmObject, IData
    {
        /// <summary>
        /// Id is the Realm primary key, and Equals and GetHashCode depend on it alone.
        /// </summary>
        [PrimaryKey]
        public string Id { get; set; }
        public string Status { get; set; }
        public string StatusStr { get; set; }
        public string Priority { get; set; }
        public int PriorityInt { get; set; }
        /// <summary>
        /// These lists have no setter, so Realm supplies the collection and callers change its
        /// items instead of assigning a new list.
        /// </summary>
        public IList<int> TicketGroups { get; }
        public IList<int> TicketRanges { get; }
        public IList<int> SupportGroups { get; }
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Nullable values let "not set" stay distinct from a default such as zero, false or the
        /// minimum date.
        /// </summary>
        public DateTimeOffset? InitialResponseAt { get; set; }
        public DateTimeOffset? InitialResponseDueAt { get; set; }
        public DateTimeOffset? ResolutionAt { get; set; }
        public DateTimeOffset? ResolutionDueAt { get; set; }
        public DateTimeOffset? DueDate { get; set; }
        public DateTimeOffset? LastActionDate { get; set; }
        /// <summary>
        /// Each JSON property is a plain string column, so parsing and serializing is left to the
        /// code that reads or writes it.
        /// </summary>
        public string RequestorJSON { get; set; }
        public string AgentJSON { get; set; }
        public string LocationJSON { get; set; }
        public string SupportGroupJSON { get; set; }
        public DateTimeOffset? CreatedAt { get; set; }
        public bool? ExcludeFromSla { get; set; }
        public long? PrimaryMergeTicketId { get; set; }
        public bool? IsPrimaryMergeTicket { get; set; }
        public bool? IsSpam { get; set; }
        public DateTimeOffset? ClosedAt { get; set; }
        public int? ResponseDueIn { get; set; }
        public int? ResolutionDueIn { get; set; }
        public bool? RespondedInTime { get; set; }
        public bool? ResolvedInTime { get; set; }
        public string RequesterLocationJSON { get; set; }
        public long? LoggedTime { get; set; }
        public int? Rating { get; set; }
        public bool? IsWaiting { get; set; }
        public string RelJSON { get; set; }
        public bool? IsTaskTicket { get; set; }
        public long? TaskId { get; set; }
        public bool? IsOverdue { get; set; }
        public string PriorityStr { get; set; }
        public long? IsCurrentUserTicketAgent { get; set; }
        public string UniqueGuid { get; set; }
        public bool? All { get; set; }
        public string CustomFieldsJSON { get; set; }
        public string CustomFormGuid { get; set; }
        public string HistoryJSON { get; set; }
        public string MergedJSON { get; set; }
        public string AttachmentsJSON { get; set; }
        public string FollowersJSON { get; set; }

        /// <summary>
        /// Two tickets with the same Id but different field values compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is TicketData ticket &&
                   Id == ticket.Id;
        }

        /// <summary>
        /// Id must be set before the object is hashed, for example when used as a dictionary key,
        /// since a null Id makes this call throw.
        /// </summary>
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
