/*
 * Describes a task tied to a store visit as JSON. It starts with the visit type, the conductor and
 * receiver levels and role, and the nested StoreVisit details and its location. General task
 * fields follow for people, dates, effort, resolution, a linked ticket, counts and flags. Several
 * values appear both here and inside StoreVisit.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.Api.Models.StoreVisits;

namespace ZennoVex.Services.Api.Models.Tasks.StoreVisitTasks
{
    public class StoreVisitTaskDto
    {
        /// <summary>
        /// Bound to the JSON key visitType, not storeVisitType.
        /// </summary>
        [JsonProperty(PropertyName = "visitType")]
        public StoreVisitTypeDto StoreVisitType { get; set; }

        [JsonProperty(PropertyName = "storeVisitConductorLevelId")]
        public long? StoreVisitConductorLevelId { get; set; }

        [JsonProperty(PropertyName = "storeVisitReceiverLevelId")]
        public long? StoreVisitReceiverLevelId { get; set; }

        [JsonProperty(PropertyName = "storeVisitConductorRoleId")]
        public long? StoreVisitConductorRoleId { get; set; }

        /// <summary>
        /// Nothing here keeps IsSelfVisit and IsPrivateVisit below in agreement with the same flags
        /// inside StoreVisit.
        /// </summary>
        [JsonProperty(PropertyName = "storeVisit")]
        public StoreVisitDetailsDto StoreVisit { get; set; }

        [JsonProperty(PropertyName = "isSelfVisit")]
        public bool? IsSelfVisit { get; set; }

        [JsonProperty(PropertyName = "isPrivateVisit")]
        public bool? IsPrivateVisit { get; set; }

        /// <summary>
        /// StoreVisitLocation and Location further down are separate LocationDto values, each
        /// serialized under its own key.
        /// </summary>
        [JsonProperty(PropertyName = "storeVisitLocation")]
        public LocationDto StoreVisitLocation { get; set; }

        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "creator")]
        public UserDto Creator { get; set; }

        [JsonProperty(PropertyName = "completedBy")]
        public UserDto CompletedBy { get; set; }

        [JsonProperty(PropertyName = "completedAt")]
        public DateTime? CompletedAt { get; set; }

        [JsonProperty(PropertyName = "isToday")]
        public bool? IsToday { get; set; }

        /// <summary>
        /// Start and due dates use SharedDateDto, while CreatedAt and CompletedAt are plain
        /// nullable DateTime values.
        /// </summary>
        [JsonProperty(PropertyName = "startDate")]
        public SharedDateDto StartDate { get; set; }

        [JsonProperty(PropertyName = "dueDate")]
        public SharedDateDto DueDate { get; set; }

        [JsonProperty(PropertyName = "createdAt")]
        public DateTime? CreatedAt { get; set; }

        /// <summary>
        /// Effort and quality values are nullable ints, so an unset value is null rather than 0.
        /// </summary>
        [JsonProperty(PropertyName = "estWorkEffort")]
        public int? EstWorkEffort { get; set; }

        [JsonProperty(PropertyName = "qualityRating")]
        public int? QualityRating { get; set; }

        [JsonProperty(PropertyName = "actualWorkEffort")]
        public int? ActualWorkEffort { get; set; }

        [JsonProperty(PropertyName = "attachments")]
        public IList<ZennoVexApiModelsAttachmentModel> Attachments { get; set; }

        [JsonProperty(PropertyName = "location")]
        public LocationDto Location { get; set; }

        [JsonProperty(PropertyName = "assignedUser")]
        public UserDto AssignedUser { get; set; }

        [JsonProperty(PropertyName = "parent")]
        public ZennoVexApiModelsTasksPreDistributedTaskModel Parent { get; set; }

        [JsonProperty(PropertyName = "role")]
        public RoleDto Role { get; set; }

        [JsonProperty(PropertyName = "resolution")]
        public int? Resolution { get; set; }

        [JsonProperty(PropertyName = "customFormResponseGuid")]
        public string CustomFormResponseGuid { get; set; }

        [JsonProperty(PropertyName = "isOverdue")]
        public bool? IsOverdue { get; set; }

        [JsonProperty(PropertyName = "currentTimeZoneShortName")]
        public string CurrentTimeZoneShortName { get; set; }

        /// <summary>
        /// Rel maps each string key to one action description.
        /// </summary>
        [JsonProperty(PropertyName = "rel")]
        public IDictionary<string, ZennoVexApiModelsCommonActionDescription> Rel { get; set; }
        [JsonProperty(PropertyName = "supportGroupId")]
        public long? SupportGroupId { get; set; }
        [JsonProperty(PropertyName = "ticketId")]
        public long? TicketId { get; set; }
        [JsonProperty(PropertyName = "ticketResponses")]
        public int? TicketResponses { get; set; }
        /// <summary>
        /// DistributionScope is a plain int, so it is always written and reads as 0 when absent.
        /// </summary>
        [JsonProperty(PropertyName = "distributionScope")]
        public int DistributionScope { get; set; }
        [JsonProperty(PropertyName = "resolutionStr")]
        public string ResolutionStr { get; set; }
        [JsonProperty(PropertyName = "isValidated")]
        public bool? IsValidated { get; set; }
        /// <summary>
        /// Reviewers has a private setter, so code outside this class cannot assign it directly.
        /// Its type is object, so this class does not fix its JSON shape.
        /// </summary>
        [JsonProperty(PropertyName = "reviewers")]
        public object Reviewers { get; private set; }
        [JsonProperty(PropertyName = "owner")]
        public UserDto Owner { get; set; }
        /// <summary>
        /// These counts are nullable, so null means not provided, which is distinct from a count of
        /// 0.
        /// </summary>
        [JsonProperty(PropertyName = "openSubTasksCount")]
        public int? OpenSubTasksCount { get; set; }
        [JsonProperty(PropertyName = "uncompleteRequirementsCount")]
        public int? UncompleteRequirementsCount { get; set; }
        [JsonProperty(PropertyName = "attachmentsCount")]
        public int? AttachmentsCount { get; set; }
        [JsonProperty(PropertyName = "commentsCount")]
        public int? CommentsCount { get; set; }
        [JsonProperty(PropertyName = "subTasksCount")]
        public int? SubTasksCount { get; set; }
        [JsonProperty(PropertyName = "requirementsCount")]
        public int? RequirementsCount { get; set; }
        [JsonProperty(PropertyName = "isRead")]
        public bool? IsRead { get; set; }
        [JsonProperty(PropertyName = "isCommunication")]
        public bool? IsCommunication { get; set; }
        [JsonProperty(PropertyName = "notifyAllEnabled")]
        public bool? NotifyAllEnabled { get; set; }
        /// <summary>
        /// StoreVisitId and StoreVisitLocationId are nullable ints and hold only Int32 values,
        /// while StoreVisit.Id is a nullable long.
        /// </summary>
        [JsonProperty(PropertyName = "storeVisitId")]
        public int? StoreVisitId { get; set; }
        [JsonProperty(PropertyName = "storeVisitLocationId")]
        public int? StoreVisitLocationId { get; set; }
    }
}
