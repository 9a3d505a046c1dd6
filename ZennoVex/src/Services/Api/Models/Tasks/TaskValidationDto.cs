/*
 * Validation settings for a task: the level and role ids, a due date and a message, all read from
 * camelCase JSON keys.
 */
#nullable enable

using Newtonsoft.Json;
using System;

namespace ZennoVex.Services.Api.Models.Tasks
{
    public class TaskValidationDto
    {
        [JsonProperty(PropertyName = "levelId")]
        public long? LevelId { get; set; }

        [JsonProperty(PropertyName = "roleId")]
        public long? RoleId { get; set; }

        [JsonProperty(PropertyName = "dueDate")]
        public DateTime? DueDate { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }
}
