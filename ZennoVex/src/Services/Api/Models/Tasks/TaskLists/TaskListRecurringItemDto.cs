using System;
using Newtonsoft.Json;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.Api.Networking;

namespace ZennoVex.Services.Api.Models.Tasks.TaskLists
{
    /// <summary>
    /// One recurring task row. Id is a string here, unlike the numeric ids on ordinary tasks.
    /// </summary>
    public class TaskListRecurringItemDto
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the priority.
        /// </summary>
        [JsonProperty(PropertyName = "priority")]
        public int Priority { get; set; }

        /// <summary>
        /// Gets or sets the status string of the task.
        /// </summary>
        [JsonProperty(PropertyName = "statusStr")]
        public string StatusStr { get; set; }

        /// <summary>
        /// Gets or sets the owner of the task.
        /// </summary>
        /// <value>The owner.</value>
        [JsonProperty(PropertyName = "owner")]
        public UserDto Owner { get; set; }

        /// <summary>
        /// Gets or sets the role.
        /// </summary>
        /// <value>The role.</value>
        [JsonProperty(PropertyName = "role")]
        public RoleDto Role { get; set; }

        /// <summary>
        /// Gets or sets the frequency of the task.
        /// </summary>
        [JsonProperty(PropertyName = "frequency")]
        public int FrequencyInt { get; set; }

        /// <summary>
        /// Gets or sets the frequency of the task.
        /// </summary>
        [JsonProperty(PropertyName = "frequencyStr")]
        public string  FrequencyStr { get; set; }
        /// <summary>
        /// Gets or sets the next start date.
        /// </summary>
        [JsonProperty(PropertyName = "nextProcessingDate")]
        [JsonConverter(typeof(FaultTolerantDateTimeConverter))]
        public DateTime? NextProcessingDate { get; set; }
    }
}
