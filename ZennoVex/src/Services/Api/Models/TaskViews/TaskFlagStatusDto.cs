/*
 * Carries a list of per-task flag entries plus one shared flag value under the JSON key flag
 * (IsFlagged); each entry names its task by a taskId string, not a number, and adds a nullable
 * IsCorporate marker.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.TaskViews
{
    public class TaskFlagStatusDto
    {
        [JsonProperty(PropertyName = "taskFlagStatuses")]
        public IList<TaskFlagStatusInfoDto> TaskFlagStatuses { get; set; }

        [JsonProperty(PropertyName = "flag")]
        public bool? IsFlagged { get; set; }
    }

    public class TaskFlagStatusInfoDto
    {
        [JsonProperty(PropertyName = "taskId")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "isCorporate")]
        public bool? IsCorporate { get; set; }
    }
}
