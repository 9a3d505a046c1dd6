using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Tasks
{
    /// <summary>
    /// Subtask validation counts, one entry per subtask.
    /// </summary>
    public class ValidationDistributionDto
    {
        /// <summary>
        /// Gets or sets Validation of subTasks
        /// </summary>
        [JsonProperty(PropertyName = "subTasksItems")]
        public IList<ValidationSubTaskDto> SubTasksItems { get; set; }
    }
}
