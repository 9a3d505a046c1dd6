/*
 * Holds one ticket as read from JSON, mapping each camelCase key to a property. Most fields are
 * nullable, so an absent key leaves null. Id is a plain long, so a missing id gives 0 and an
 * explicit JSON null throws during deserialization. Nested users, locations and the support group
 * are separate DTO types.
 */
using System;
using Newtonsoft.Json;
using ZennoVex.Services.Api.Models.Common;

namespace ZennoVex.Services.Api.Models.Tickets
{
    public class TicketDto
    {
        [JsonProperty(PropertyName = "id")]
        public long Id { get; set; }

        /// <summary>
        /// Status and StatusStr are independent strings read from two keys; nothing here keeps them
        /// consistent, and PriorityStr pairs with Priority the same way.
        /// </summary>
        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }

        [JsonProperty(PropertyName = "statusStr")]
        public string StatusStr { get; set; }

        [JsonProperty(PropertyName = "priority")]
        public string Priority { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        /// <summary>
        /// The C# name is Requester but the JSON key is requestor; keep the attribute string when
        /// renaming.
        /// </summary>
        [JsonProperty(PropertyName = "requestor")]
        public UserDto Requester { get; set; }

        [JsonProperty(PropertyName = "agent")]
        public UserDto Agent { get; set; }

        /// <summary>
        /// Location and RequesterLocation are separate keys of the same type, and either may differ
        /// or be null independently.
        /// </summary>
        [JsonProperty(PropertyName = "location")]
        public LocationDto Location { get; set; }

        /// <summary>
        /// Newtonsoft's default round-trip handling sets each DateTime Kind from the text: a
        /// trailing Z gives Utc, an offset gives Local, and none gives Unspecified.
        /// </summary>
        [JsonProperty(PropertyName = "initialResponseAt")]
        public DateTime? InitialResponseAt { get; set; }

        [JsonProperty(PropertyName = "initialResponseDueAt")]
        public DateTime? InitialResponseDueAt { get; set; }

        [JsonProperty(PropertyName = "resolutionAt")]
        public DateTime? ResolutionAt { get; set; }

        [JsonProperty(PropertyName = "resolutionDueAt")]
        public DateTime? ResolutionDueAt { get; set; }

        [JsonProperty(PropertyName = "dueDate")]
        public DateTime? DueDate { get; set; }

        [JsonProperty(PropertyName = "lastActionDate")]
        public DateTime? LastActionDate { get; set; }

        [JsonProperty(PropertyName = "createdAt")]
        public DateTime? CreatedAt { get; set; }

        [JsonProperty(PropertyName = "excludeFromSla")]
        public bool? ExcludeFromSla { get; set; }

        /// <summary>
        /// PrimaryMergeTicketId and IsPrimaryMergeTicket come from separate keys and are not
        /// cross-checked here.
        /// </summary>
        [JsonProperty(PropertyName = "primaryMergeTicketId")]
        public long? PrimaryMergeTicketId { get; set; }

        [JsonProperty(PropertyName = "isPrimaryMergeTicket")]
        public bool? IsPrimaryMergeTicket { get; set; }

        [JsonProperty(PropertyName = "isSpam")]
        public bool? IsSpam { get; set; }

        [JsonProperty(PropertyName = "closedAt")]
        public DateTime? ClosedAt { get; set; }

        [JsonProperty(PropertyName = "responseDueIn")]
        public int? ResponseDueIn { get; set; }

        [JsonProperty(PropertyName = "resolutionDueIn")]
        public int? ResolutionDueIn { get; set; }

        [JsonProperty(PropertyName = "respondedInTime")]
        public bool? RespondedInTime { get; set; }

        [JsonProperty(PropertyName = "resolvedInTime")]
        public bool? ResolvedInTime { get; set; }

        [JsonProperty(PropertyName = "requesterLocation")]
        public LocationDto RequesterLocation { get; set; }

        [JsonProperty(PropertyName = "supportGroup")]
        public SupportGroupDto SupportGroup { get; set; }

        [JsonProperty(PropertyName = "loggedTime")]
        public long? LoggedTime { get; set; }

        [JsonProperty(PropertyName = "rating")]
        public int? Rating { get; set; }

        [JsonProperty(PropertyName = "isWaiting")]
        public bool? IsWaiting { get; set; }

        /// <summary>
        /// Private setter: Newtonsoft still fills it from isTaskTicket because the property carries
        /// JsonProperty, but other code can only read it.
        /// </summary>
        [JsonProperty(PropertyName = "isTaskTicket")]
        public bool? IsTaskTicket { get; private set; }

        [JsonProperty(PropertyName = "taskId")]
        public long? TaskId { get; set; }

        [JsonProperty(PropertyName = "isOverdue")]
        public bool? IsOverdue { get; set; }

        [JsonProperty(PropertyName = "priorityStr")]
        public string PriorityStr { get; set; }

        /// <summary>
        /// The GUID is kept as a string, so no format check happens on read.
        /// </summary>
        [JsonProperty(PropertyName = "uniqueGuid")]
        public string UniqueGuid { get; set; }

        [JsonProperty(PropertyName = "isCurrentUserTicketAgent")]
        public bool? IsCurrentUserTicketAgent { get; set; }
    }
}
