/*
 * Represents one sub-task inside a pre-distributed task as JSON, with status, priority, text,
 * dates, role, effort, progress and nested sub-task counts. Its only public constructor makes
 * every parameter optional, so both a plain new call and Json.NET can use it. Finding no
 * parameterless constructor, Json.NET passes JSON values to parameters with matching names and
 * supplies defaults for the missing ones.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;

namespace ZennoVex.Services.Api.Models
{
    public class ZennoVexApiModelsTasksPreDistributedTaskSubTaskModel
    {
        /// <summary>
        /// Initializes a new instance of the
        /// ZennoVexApiModelsTasksPreDistributedTaskSubTaskModel class.
        /// </summary>
        public ZennoVexApiModelsTasksPreDistributedTaskSubTaskModel(long? id = default(long?), string status = default(string), string priority = default(string), string name = default(string), string description = default(string), ZennoVex.Services.Api.Models.Common.SharedDateDto dueDate = default(ZennoVex.Services.Api.Models.Common.SharedDateDto), ZennoVex.Services.Api.Models.Common.SharedDateDto startDate = default(ZennoVex.Services.Api.Models.Common.SharedDateDto), ZennoVex.Services.Api.Models.Common.RoleDto role = default(ZennoVex.Services.Api.Models.Common.RoleDto), int? estWorkEffort = default(int?), System.DateTime? createdAt = default(System.DateTime?), bool? isOverdue = default(bool?), double? percentComplete = default(double?), string priorityStr = default(string), int? subtaskCount = default(int?), int? activeSubtaskCount = default(int?), int? completeSubtaskCount = default(int?), int? naSubtaskCount = default(int?))
        {
            // The assignments only copy the arguments. Counts are not checked against each other,
            // and nothing defaults Status, so it stays null when no status is passed.
            Id = id;
            Status = status;
            Priority = priority;
            Name = name;
            Description = description;
            DueDate = dueDate;
            StartDate = startDate;
            Role = role;
            EstWorkEffort = estWorkEffort;
            CreatedAt = createdAt;
            IsOverdue = isOverdue;
            PercentComplete = percentComplete;
            PriorityStr = priorityStr;
            SubtaskCount = subtaskCount;
            ActiveSubtaskCount = activeSubtaskCount;
            CompleteSubtaskCount = completeSubtaskCount;
            NaSubtaskCount = naSubtaskCount;
        }

        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        /// <summary>
        /// DefaultValue does not assign "Open" by itself; the property holds whatever the
        /// constructor or the JSON gave it. The attribute only matters when serializer settings use
        /// a DefaultValueHandling mode, for example to omit an "Open" status on write or to fill it
        /// in when the key is absent on read.
        /// </summary>
        [DefaultValue("Open")]
        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }

        [JsonProperty(PropertyName = "priority")]
        public string Priority { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        /// <summary>
        /// Due and start dates use the shared date type while CreatedAt is a nullable DateTime, the
        /// same split as in the parent task model.
        /// </summary>
        [JsonProperty(PropertyName = "dueDate")]
        public ZennoVex.Services.Api.Models.Common.SharedDateDto DueDate { get; set; }

        [JsonProperty(PropertyName = "startDate")]
        public ZennoVex.Services.Api.Models.Common.SharedDateDto StartDate { get; set; }

        [JsonProperty(PropertyName = "role")]
        public ZennoVex.Services.Api.Models.Common.RoleDto Role { get; set; }

        [JsonProperty(PropertyName = "estWorkEffort")]
        public int? EstWorkEffort { get; set; }

        [JsonProperty(PropertyName = "createdAt")]
        public System.DateTime? CreatedAt { get; set; }

        [JsonProperty(PropertyName = "isOverdue")]
        public bool? IsOverdue { get; set; }

        [JsonProperty(PropertyName = "percentComplete")]
        public double? PercentComplete { get; set; }

        [JsonProperty(PropertyName = "priorityStr")]
        public string PriorityStr { get; set; }

        /// <summary>
        /// Nested sub-task counts are independent nullable ints; ActiveSubtaskCount,
        /// CompleteSubtaskCount and NaSubtaskCount need not add up to SubtaskCount here.
        /// </summary>
        [JsonProperty(PropertyName = "subtaskCount")]
        public int? SubtaskCount { get; set; }

        [JsonProperty(PropertyName = "activeSubtaskCount")]
        public int? ActiveSubtaskCount { get; set; }

        [JsonProperty(PropertyName = "completeSubtaskCount")]
        public int? CompleteSubtaskCount { get; set; }

        [JsonProperty(PropertyName = "naSubtaskCount")]
        public int? NaSubtaskCount { get; set; }
    }
}
