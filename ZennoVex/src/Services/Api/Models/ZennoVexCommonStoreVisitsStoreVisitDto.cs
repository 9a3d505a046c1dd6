namespace ZennoVex.Services.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System;

    /// <summary>
    /// store visit
    /// </summary>
    public class ZennoVexCommonStoreVisitsStoreVisitDto
    {
        /// <summary>
        /// Initializes a new instance of the
        /// ZennoVexCommonStoreVisitsStoreVisitDto class.
        /// </summary>
        public ZennoVexCommonStoreVisitsStoreVisitDto()
        {
        }

        /// <summary>
        /// Initializes a new instance of the
        /// ZennoVexCommonStoreVisitsStoreVisitDto class.
        /// </summary>
        /// <param name="status">Id</param>
        /// <param name="statusStr">Id</param>
        /// <param name="updatedAt">Id</param>
        /// <param name="updated">Updated On</param>
        /// <param name="createdAt">Id</param>
        /// <param name="created">Created On</param>
        /// <param name="scheduledAt">Id</param>
        /// <param name="scheduled">Schedule Date</param>
        /// <param name="updatedByStr">Id</param>
        /// <param name="createdByStr">Id</param>
        /// <param name="creatorId">Id</param>
        /// <param name="organizationId">Id</param>
        /// <param name="isDeleted">Id</param>
        /// <param name="isPrivateVisit">Id</param>
        /// <param name="isSelfVisit">Id</param>
        /// <param name="conductor">conductor</param>
        /// <param name="conductorId">Id</param>
        /// <param name="conductedOn">Id</param>
        /// <param name="receiver">receiver</param>
        /// <param name="receiverId">Id</param>
        /// <param name="customForm">customForm</param>
        /// <param name="customFormGuid">Id</param>
        /// <param name="department">department</param>
        /// <param name="departmentId">Id</param>
        /// <param name="location">location</param>
        /// <param name="locationId">Id</param>
        /// <param name="averageScore">Id</param>
        public ZennoVexCommonStoreVisitsStoreVisitDto(long? id = default(long?), string status = default(string), string statusStr = default(string), System.DateTime? updatedAt = default(System.DateTime?), string updated = default(string), System.DateTime? createdAt = default(System.DateTime?), string created = default(string), System.DateTime? scheduledAt = default(System.DateTime?), string scheduled = default(string), string updatedByStr = default(string), string createdByStr = default(string), long? creatorId = default(long?), long? organizationId = default(long?), bool? isDeleted = default(bool?), bool? isPrivateVisit = default(bool?), bool? isSelfVisit = default(bool?), ZennoVexCommonCoreUserDto conductor = default(ZennoVexCommonCoreUserDto), long? conductorId = default(long?), System.DateTime? conductedOn = default(System.DateTime?), ZennoVexCommonCoreUserDto receiver = default(ZennoVexCommonCoreUserDto), long? receiverId = default(long?), ZennoVex.Services.Api.Models.CustomForm.CustomFormDto customForm = default(ZennoVex.Services.Api.Models.CustomForm.CustomFormDto), string customFormGuid = default(string), ZennoVexCommonDepartmentsDepartmentDto department = default(ZennoVexCommonDepartmentsDepartmentDto), long? departmentId = default(long?), ZennoVexCommonLocationsLocationDto location = default(ZennoVexCommonLocationsLocationDto), long? locationId = default(long?), double? averageScore = default(double?))
        {
            // The visit holds both full objects (Conductor, Receiver, CustomForm, Department,
            // Location) and their plain ids; the constructor sets each one on its own and never
            // checks that an object and its id agree.
            Id = id;
            Status = status;
            // StatusStr, Updated, Created and Scheduled have private setters; they carry text
            // filled in from the service's JSON or from this constructor, apart from the writable
            // Status, UpdatedAt, CreatedAt and ScheduledAt.
            StatusStr = statusStr;
            UpdatedAt = updatedAt;
            Updated = updated;
            CreatedAt = createdAt;
            Created = created;
            ScheduledAt = scheduledAt;
            Scheduled = scheduled;
            UpdatedByStr = updatedByStr;
            CreatedByStr = createdByStr;
            CreatorId = creatorId;
            OrganizationId = organizationId;
            IsDeleted = isDeleted;
            IsPrivateVisit = isPrivateVisit;
            IsSelfVisit = isSelfVisit;
            Conductor = conductor;
            ConductorId = conductorId;
            // ConductedOn is a nullable DateTime; null means no value was sent.
            ConductedOn = conductedOn;
            Receiver = receiver;
            ReceiverId = receiverId;
            CustomForm = customForm;
            // CustomFormGuid is kept as text and is not parsed or checked as a Guid.
            CustomFormGuid = customFormGuid;
            Department = department;
            DepartmentId = departmentId;
            Location = location;
            LocationId = locationId;
            // AverageScore is a nullable double, so a missing score stays null and is not read as
            // zero.
            AverageScore = averageScore;
        }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "statusStr")]
        public string StatusStr { get; private set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "updatedAt")]
        public System.DateTime? UpdatedAt { get; set; }

        /// <summary>
        /// Get: Updated On
        /// </summary>
        [JsonProperty(PropertyName = "updated")]
        public string Updated { get; private set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "createdAt")]
        public System.DateTime? CreatedAt { get; set; }

        /// <summary>
        /// Get: Created On
        /// </summary>
        [JsonProperty(PropertyName = "created")]
        public string Created { get; private set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "scheduledAt")]
        public System.DateTime? ScheduledAt { get; set; }

        /// <summary>
        /// Get: Schedule Date
        /// </summary>
        [JsonProperty(PropertyName = "scheduled")]
        public string Scheduled { get; private set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "updatedByStr")]
        public string UpdatedByStr { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "createdByStr")]
        public string CreatedByStr { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "creatorId")]
        public long? CreatorId { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "organizationId")]
        public long? OrganizationId { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "isDeleted")]
        public bool? IsDeleted { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "isPrivateVisit")]
        public bool? IsPrivateVisit { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "isSelfVisit")]
        public bool? IsSelfVisit { get; set; }

        /// <summary>
        /// Gets or sets conductor.
        /// </summary>
        [JsonProperty(PropertyName = "conductor")]
        public ZennoVexCommonCoreUserDto Conductor { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "conductorId")]
        public long? ConductorId { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "conductedOn")]
        public System.DateTime? ConductedOn { get; set; }

        /// <summary>
        /// Gets or sets receiver.
        /// </summary>
        [JsonProperty(PropertyName = "receiver")]
        public ZennoVexCommonCoreUserDto Receiver { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "receiverId")]
        public long? ReceiverId { get; set; }

        /// <summary>
        /// Gets or sets custom form.
        /// </summary>
        [JsonProperty(PropertyName = "customForm")]
        public ZennoVex.Services.Api.Models.CustomForm.CustomFormDto CustomForm { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "customFormGuid")]
        public string CustomFormGuid { get; set; }

        /// <summary>
        /// Gets or sets department.
        /// </summary>
        [JsonProperty(PropertyName = "department")]
        public ZennoVexCommonDepartmentsDepartmentDto Department { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "departmentId")]
        public long? DepartmentId { get; set; }

        /// <summary>
        /// Gets or sets location.
        /// </summary>
        [JsonProperty(PropertyName = "location")]
        public ZennoVexCommonLocationsLocationDto Location { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "locationId")]
        public long? LocationId { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "averageScore")]
        public double? AverageScore { get; set; }
    }


}
