/*
 * Gives the full view of one store visit as JSON. It holds the ids and display names of the
 * visit's location, department, receiver, creator and conductor, along with schedule and
 * completion state, scoring, the custom form, role assignments and the linked distributed task.
 * StoreVisitRoleAssigneeDto, in the same file, is the element type of ConductorRoles and
 * ReceiverRoles. Most fields are nullable, so an absent key stays null and is not mistaken for
 * zero or false.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using ZennoVex.Services.Api.Models.Tasks;

namespace ZennoVex.Services.Api.Models.StoreVisits
{
    public class StoreVisitDetailsDto
    {
        [JsonProperty(PropertyName = "conductorPhoto")]
        public string ConductorPhoto { get; set; }

        /// <summary>
        /// Id and the related ids below are nullable longs, while LevelId at the end is a nullable
        /// int.
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        [JsonProperty(PropertyName = "locationId")]
        public long? LocationId { get; set; }

        [JsonProperty(PropertyName = "departmentId")]
        public long? DepartmentId { get; set; }

        [JsonProperty(PropertyName = "receiverId")]
        public long? ReceiverId { get; set; }

        [JsonProperty(PropertyName = "creatorId")]
        public long? CreatorId { get; set; }

        [JsonProperty(PropertyName = "conductorId")]
        public long? ConductorId { get; set; }

        [JsonProperty(PropertyName = "locationName")]
        public string LocationName { get; set; }
        [JsonProperty(PropertyName = "locationShortName")]
        public string LocationShortName { get; set; }
        [JsonProperty(PropertyName = "departmentName")]
        public string DepartmentName { get; set; }
        [JsonProperty(PropertyName = "receiverName")]
        public string ReceiverName { get; set; }
        [JsonProperty(PropertyName = "conductorName")]
        public string ConductorName { get; set; }

        /// <summary>
        /// Status is numeric and StatusStr is its text form; each is set separately, and
        /// StoreVisitShortDto carries status only as a string.
        /// </summary>
        [JsonProperty(PropertyName = "status")]
        public int? Status { get; set; }

        [JsonProperty(PropertyName = "statusStr")]
        public string StatusStr { get; set; }

        [JsonProperty(PropertyName = "startVisitToday")]
        public bool? StartVisitToday { get; set; }

        [JsonProperty(PropertyName = "scheduleDate")]
        public DateTime? ScheduleDate { get; set; }

        [JsonProperty(PropertyName = "conductedOn")]
        public DateTime? ConductedOn { get; set; }

        [JsonProperty(PropertyName = "isSelfVisit")]
        public bool? IsSelfVisit { get; set; }

        [JsonProperty(PropertyName = "isPrivateVisit")]
        public bool? IsPrivateVisit { get; set; }

        /// <summary>
        /// The form is referenced two ways: CustomFormGuid as a bare id and CustomForm as the full
        /// definition. Nothing here requires both to be present.
        /// </summary>
        [JsonProperty(PropertyName = "customFormGuid")]
        public string CustomFormGuid { get; set; }

        [JsonProperty(PropertyName = "customForm")]
        public StoreVisitsCustomFormDto CustomForm { get; set; }

        /// <summary>
        /// HasAverageScore is a separate flag, so a consumer need not infer it from whether
        /// AverageScore is null.
        /// </summary>
        [JsonProperty(PropertyName = "hasAverageScore")]
        public bool? HasAverageScore { get; set; }

        [JsonProperty(PropertyName = "averageScore")]
        public double? AverageScore { get; set; }

        [JsonProperty(PropertyName = "percentComplete")]
        public double? PercentComplete { get; set; }

        [JsonProperty(PropertyName = "numberOfTasks")]
        public int? NumberOfTasks { get; set; }

        [JsonProperty(PropertyName = "receiverPhoto")]
        public string ReceiverPhoto { get; set; }

        /// <summary>
        /// ReceiverType and ConductorType are plain ints, unlike most fields here, so they are
        /// always written and read as 0 when the key is absent.
        /// </summary>
        [JsonProperty(PropertyName = "receiverType")]
        public int ReceiverType { get; set; }

        [JsonProperty(PropertyName = "conductorType")]
        public int ConductorType { get; set; }

        [JsonProperty(PropertyName = "conductorRoles")]
        public IList<StoreVisitRoleAssigneeDto> ConductorRoles { get; set; }

        [JsonProperty(PropertyName = "receiverRoles")]
        public IList<StoreVisitRoleAssigneeDto> ReceiverRoles { get; set; }

        [JsonProperty(PropertyName = "task")]
        public DistributedTaskDto Task { get; set; }
        
        /// <summary>
        /// UniqueGuid is a string, so no GUID format is checked when it is deserialized.
        /// </summary>
        [JsonProperty(PropertyName = "uniqueGuid")]
        public string UniqueGuid { get; set; }

        [JsonProperty(PropertyName = "levelId")]
        public int? LevelId { get; set; }
    }

    public class StoreVisitRoleAssigneeDto
    {
        /// <summary>
        /// Each assignment names a role by id and name and points back to its visit through
        /// StoreVisitId.
        /// </summary>
        [JsonProperty(PropertyName = "roleId")]
        public long? RoleId { get; set; }

        [JsonProperty(PropertyName = "roleName")]
        public string RoleName { get; set; }

        [JsonProperty(PropertyName = "storeVisitId")]
        public long? StoreVisitId { get; set; }
    }
}
