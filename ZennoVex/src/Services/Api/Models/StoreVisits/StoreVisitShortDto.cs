/*
 * Gives a compact row for one store visit, the element type of StoreVisitSyncDto.StoreVisits. It
 * holds ids and display data for the location, receiver and conductor, plus dates, progress and a
 * few flags.
 */
using System;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.StoreVisits
{ 
    public class StoreVisitShortDto
    {
        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }
        [JsonProperty(PropertyName = "locationId")]
        public long? LocationId { get; set; }
        [JsonProperty(PropertyName = "locationName")]
        public string LocationName { get; set; }
        [JsonProperty(PropertyName = "locationShortName")]
        public string LocationShortName { get; set; }
        [JsonProperty(PropertyName = "receiverId")]
        public long? ReceiverId { get; set; }
        /// <summary>
        /// Unlike StoreVisitDetailsDto, this row carries single receiver and conductor role ids
        /// instead of role lists.
        /// </summary>
        [JsonProperty(PropertyName = "receiverRoleId")]
        public long? ReceiverRoleId { get; set; }
        [JsonProperty(PropertyName = "receiverName")]
        public string ReceiverName { get; set; }
        [JsonProperty(PropertyName = "receiverPhoto")]
        public string ReceiverPhoto { get; set; }
        [JsonProperty(PropertyName = "conductorId")]
        public long? ConductorId { get; set; }
        [JsonProperty(PropertyName = "conductorRoleId")]
        public long? ConductorRoleId { get; set; }
        [JsonProperty(PropertyName = "conductorName")]
        public string ConductorName { get; set; }
        [JsonProperty(PropertyName = "conductorPhoto")]
        public string ConductorPhoto { get; set; }
        /// <summary>
        /// Status is a string here, while StoreVisitDetailsDto carries it as a nullable int plus
        /// StatusStr.
        /// </summary>
        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }

        [JsonProperty(PropertyName = "scheduleDate")]
        public DateTime? ScheduleDate { get; set; }
        [JsonProperty(PropertyName = "conductedOn")]
        public DateTime? ConductedOn { get; set; }
        /// <summary>
        /// These two flags are non-nullable, so an absent key reads as false, where the details DTO
        /// keeps null.
        /// </summary>
        [JsonProperty(PropertyName = "isPrivateVisit")]
        public bool IsPrivateVisit { get; set; }
        [JsonProperty(PropertyName = "isSelfVisit")]
        public bool IsSelfVisit { get; set; }
        /// <summary>
        /// Bound to the JSON key name, just as IsHideScore below is bound to hideScore, so these
        /// wire keys differ from the property names.
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string CustomFormName { get; set; }
        [JsonProperty(PropertyName = "percentComplete")]
        public double? PercentComplete { get; set; }
        [JsonProperty(PropertyName = "hideScore")]
        public bool IsHideScore { get; set; }
        [JsonProperty(PropertyName = "creatorId")]
        public long? CreatorId { get; set; }
    }
}
