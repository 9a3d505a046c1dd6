/*
 * JSON shape of one activity feed entry, mapped field by field to Newtonsoft property names. Id
 * and type are strings. Every value-type field is nullable, so a missing or null JSON value
 * deserializes to null rather than 0 or false.
 */
using System;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Activity
{
    public class ActivityItemDto
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        /// <summary>
        /// The raw type name is kept as a string rather than an enum, so unfamiliar kinds still
        /// deserialize.
        /// </summary>
        [JsonProperty(PropertyName = "type")]
        public string TypeName { get; set; }

        [JsonProperty(PropertyName = "createdAt")]
        public DateTime? CreatedAt { get; set; }

        [JsonProperty(PropertyName = "creatorId")]
        public int? CreatorId { get; set; }

        [JsonProperty(PropertyName = "creatorName")]
        public string CreatorName { get; set; }

        [JsonProperty(PropertyName = "creatorPhoto")]
        public string CreatorPhoto { get; set; }

        [JsonProperty(PropertyName = "taskAssigneeId")]
        public int? TaskAssigneeId { get; set; }

        [JsonProperty(PropertyName = "taskAssigneeName")]
        public string TaskAssigneeName { get; set; }

        [JsonProperty(PropertyName = "taskId")]
        public int? TaskId { get; set; }

        [JsonProperty(PropertyName = "taskTitle")]
        public string TaskTitle { get; set; }

        [JsonProperty(PropertyName = "entityTitle")]
        public string EntityTitle { get; set; }

        [JsonProperty(PropertyName = "isRead")]
        public bool? IsRead { get; set; }

        [JsonProperty(PropertyName = "isTaskCritical")]
        public bool? IsTaskCritical { get; set; }
    }
}
