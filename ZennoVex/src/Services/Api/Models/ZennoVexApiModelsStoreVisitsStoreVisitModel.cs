/*
 * Represents a full store visit sent to and received from the API. It covers location and
 * department, the receiver and conductor (as ids, names, photos, role ids, types and role-assignee
 * lists), schedule and conduct dates, visit flags, the custom form (both by guid and as an
 * object), score and completion values, a task count and one linked distributed task. Newtonsoft
 * binds each property to the camelCase key in its attribute. Each instance also carries a unique
 * guid generated when it is created.
 */
using Newtonsoft.Json;

using System;
using System.Collections.Generic;

using ZennoVex.Services.Api.Models.StoreVisits;

namespace ZennoVex.Services.Api.Models
{
    public class ZennoVexApiModelsStoreVisitsStoreVisitModel
    {
        /// <summary>
        /// This initializer runs before either constructor body, so each new instance gets a fresh
        /// 36-character hyphenated GUID string. When deserializing, a uniqueGuid key in the JSON
        /// overwrites it; if the key is absent, the generated value stays.
        /// </summary>
        [JsonProperty(PropertyName = "uniqueGuid")]
        public string UniqueGuid { get; set; } = Guid.NewGuid().ToString();

        public ZennoVexApiModelsStoreVisitsStoreVisitModel()
        {
        }

        /// <summary>
        /// Copies its optional arguments into the matching properties. It has no parameter for
        /// UniqueGuid or for the receiver and conductor role ids, types and role lists. Those role
        /// fields stay null after this constructor and must be assigned separately.
        /// </summary>
        public ZennoVexApiModelsStoreVisitsStoreVisitModel(long? id = default, long? locationId = default, long? departmentId = default, long? receiverId = default, long? conductorId = default, string locationName = null, string locationShortName = null, string departmentName = null, string receiverName = null, string conductorName = null, int? status = default, string statusStr = null, bool? startVisitToday = default, DateTime? scheduleDate = default, DateTime? conductedOn = default, bool? isSelfVisit = default, bool? isPrivateVisit = default, string customFormGuid = null, ZennoVexApiModelsStoreVisitsCustomFormModel customForm = null, double? averageScore = default, double? percentComplete = default, int? numberOfTasks = default, string receiverPhoto = null, string conductorPhoto = null, ZennoVexApiModelsTasksDistributedTaskModel task = null)
        {
            Id = id;
            LocationId = locationId;
            DepartmentId = departmentId;
            ReceiverId = receiverId;
            ConductorId = conductorId;
            LocationName = locationName;
            LocationShortName = locationShortName;
            DepartmentName = departmentName;
            ReceiverName = receiverName;
            ConductorName = conductorName;
            Status = status;
            StatusStr = statusStr;
            StartVisitToday = startVisitToday;
            ScheduleDate = scheduleDate;
            ConductedOn = conductedOn;
            IsSelfVisit = isSelfVisit;
            IsPrivateVisit = isPrivateVisit;
            CustomFormGuid = customFormGuid;
            CustomForm = customForm;
            AverageScore = averageScore;
            PercentComplete = percentComplete;
            NumberOfTasks = numberOfTasks;
            ReceiverPhoto = receiverPhoto;
            ConductorPhoto = conductorPhoto;
            Task = task;
        }

        [JsonProperty(PropertyName = "conductorPhoto")]
        public string ConductorPhoto { get; set; }

        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        [JsonProperty(PropertyName = "locationId")]
        public long? LocationId { get; set; }

        [JsonProperty(PropertyName = "departmentId")]
        public long? DepartmentId { get; set; }

        [JsonProperty(PropertyName = "receiverId")]
        public long? ReceiverId { get; set; }

        [JsonProperty(PropertyName = "receiverRoleId")]
        public long? ReceiverRoleId { get; set; }

        [JsonProperty(PropertyName = "receiverType")]
        public long? ReceiverType { get; set; }

        /// <summary>
        /// Role assignees on the receiver side. A missing key leaves null, which differs from an
        /// empty list, so check for null before iterating. The same holds for ConductorRoles.
        /// </summary>
        [JsonProperty(PropertyName = "receiverRoles")]
        public IList<StoreVisitRoleAssigneeDto> ReceiverRoles { get; set; }

        [JsonProperty(PropertyName = "conductorId")]
        public long? ConductorId { get; set; }

        [JsonProperty(PropertyName = "conductorRoleId")]
        public long? ConductorRoleId { get; set; }

        [JsonProperty(PropertyName = "conductorType")]
        public long? ConductorType { get; set; }

        [JsonProperty(PropertyName = "conductorRoles")]
        public IList<StoreVisitRoleAssigneeDto> ConductorRoles { get; set; }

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

        [JsonProperty(PropertyName = "status")]
        public int? Status { get; set; }

        [JsonProperty(PropertyName = "statusStr")]
        public string StatusStr { get; set; }

        /// <summary>
        /// Nullable flag, so a missing startVisitToday key leaves null rather than false, and code
        /// reading it has to handle null on its own.
        /// </summary>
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
        /// The form travels both as this guid and as the full object in CustomForm. The two are set
        /// independently, and nothing in this class keeps them consistent.
        /// </summary>
        [JsonProperty(PropertyName = "customFormGuid")]
        public string CustomFormGuid { get; set; }

        [JsonProperty(PropertyName = "customForm")]
        public ZennoVexApiModelsStoreVisitsCustomFormModel CustomForm { get; set; }

        /// <summary>
        /// AverageScore is nullable here, while the section model stores its averageScore as a
        /// non-nullable double.
        /// </summary>
        [JsonProperty(PropertyName = "averageScore")]
        public double? AverageScore { get; set; }

        [JsonProperty(PropertyName = "percentComplete")]
        public double? PercentComplete { get; set; }

        [JsonProperty(PropertyName = "numberOfTasks")]
        public int? NumberOfTasks { get; set; }

        [JsonProperty(PropertyName = "receiverPhoto")]
        public string ReceiverPhoto { get; set; }

        /// <summary>
        /// Links the visit to one distributed task. That task's model has its own
        /// parentStoreVisitId and parentStoreVisitTitle keys.
        /// </summary>
        [JsonProperty(PropertyName = "task")]
        public ZennoVexApiModelsTasksDistributedTaskModel Task { get; set; }
    }
}
