using System;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models
{
    /// <summary>
    /// A Pre-Distributed subtask generated from a pre distributed task.
    /// </summary>
    public class ZennoVex2DtoTasksPreDistributedTaskSubTaskDto
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ZennoVex2DtoTasksPreDistributedTaskSubTaskDto" />
        /// class.
        /// </summary>
        public ZennoVex2DtoTasksPreDistributedTaskSubTaskDto()
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ZennoVex2DtoTasksPreDistributedTaskSubTaskDto" />
        /// class.
        /// </summary>
        /// <param name="isDeleted">
        /// Is the object deleted
        /// </param>
        /// <param name="createdAt">
        /// Date object created
        /// </param>
        /// <param name="updatedAt">
        /// Date object last updated
        /// </param>
        public ZennoVex2DtoTasksPreDistributedTaskSubTaskDto(long? id = default(long?), string status = default(string), string title = default(string), string description = default(string), DateTime? startDate = default(DateTime?), DateTime? endDate = default(DateTime?), ZennoVexCommonRolesRoleDto role = default(ZennoVexCommonRolesRoleDto), long? estWorkEffort = default(long?), string priority = default(string), bool? isDeleted = default(bool?), DateTime? createdAt = default(DateTime?), DateTime? updatedAt = default(DateTime?), ZennoVexCommonCoreUserDto creator = default(ZennoVexCommonCoreUserDto), long? roleId = default(long?), double? percentComplete = default(double?))
        {
            // Same shape as the parent task's fields but smaller; all values may be null and are
            // stored without validation or copying.
            Id = id;
            Status = status;
            Title = title;
            Description = description;
            StartDate = startDate;
            EndDate = endDate;
            Role = role;
            // EstWorkEffort has no unit stated on this type; the parent task documents its own
            // field in minutes.
            EstWorkEffort = estWorkEffort;
            Priority = priority;
            IsDeleted = isDeleted;
            CreatedAt = createdAt;
            UpdatedAt = updatedAt;
            Creator = creator;
            // RoleId and Role are both stored as given, with no check that RoleId equals the id
            // inside Role.
            RoleId = roleId;
            PercentComplete = percentComplete;
        }
        
        /// <summary>
        /// Gets or Sets Id
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        /// <summary>
        /// Gets or Sets Status
        /// </summary>
        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }

        /// <summary>
        /// Gets or Sets Title
        /// </summary>
        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        /// <summary>
        /// Gets or Sets Description
        /// </summary>
        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        /// <summary>
        /// Gets or Sets StartDate
        /// </summary>
        [JsonProperty(PropertyName = "startDate")]
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// Gets or Sets EndDate
        /// </summary>
        [JsonProperty(PropertyName = "endDate")]
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// Gets or Sets Role
        /// </summary>
        [JsonProperty(PropertyName = "role")]
        public ZennoVexCommonRolesRoleDto Role { get; set; }

        /// <summary>
        /// Gets or Sets EstWorkEffort
        /// </summary>
        [JsonProperty(PropertyName = "estWorkEffort")]
        public long? EstWorkEffort { get; set; }

        /// <summary>
        /// Gets or Sets Priority
        /// </summary>
        [JsonProperty(PropertyName = "priority")]
        public string Priority { get; set; }

        /// <summary>
        /// Is the object deleted
        /// </summary>
        /// <value>Is the object deleted</value>
        [JsonProperty(PropertyName = "isDeleted")]
        public bool? IsDeleted { get; set; }

        /// <summary>
        /// Date object created
        /// </summary>
        /// <value>Date object created</value>
        [JsonProperty(PropertyName = "createdAt")]
        public DateTime? CreatedAt { get; set; }

        /// <summary>
        /// Date object last updated
        /// </summary>
        /// <value>Date object last updated</value>
        [JsonProperty(PropertyName = "updatedAt")]
        public DateTime? UpdatedAt { get; set; }

        /// <summary>
        /// Gets or Sets Creator
        /// </summary>
        [JsonProperty(PropertyName = "creator")]
        public ZennoVexCommonCoreUserDto Creator { get; set; }

        /// <summary>
        /// Gets or Sets RoleId
        /// </summary>
        [JsonProperty(PropertyName = "roleId")]
        public long? RoleId { get; set; }

        /// <summary>
        /// Gets or Sets PercentComplete
        /// </summary>
        [JsonProperty(PropertyName = "percentComplete")]
        public double? PercentComplete { get; set; }
    }
}
