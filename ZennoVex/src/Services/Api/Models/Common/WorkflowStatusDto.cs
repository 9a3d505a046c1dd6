/*
 * Describes, as deserialized JSON, how far a server workflow has gone: overall completion and
 * failure flags, a percentage, and one entry per step with its own flags and message.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Common
{
    /// <summary>
    /// Progress of a server workflow and of each of its steps.
    /// </summary>
    public class WorkflowStatusDto
    {
        [JsonProperty(PropertyName = "isCompleted")]
        public bool IsCompleted { get; set; }

        [JsonProperty(PropertyName = "isFailed")]
        public bool IsFailed { get; set; }

        /// <summary>
        /// Taken as sent; nothing here limits it to a range.
        /// </summary>
        [JsonProperty(PropertyName = "percentCompleted")]
        public double PercentCompleted { get; set; }

        [JsonProperty(PropertyName = "steps")]
        public IList<WorkflowStepDto> Steps { get; set; }
    }

    public class WorkflowStepDto
    {
        [JsonProperty(PropertyName = "serviceName")]
        public string ServiceName { get; set; }

        /// <summary>
        /// The step status stays a raw string, so any status text the server sends deserializes
        /// without error.
        /// </summary>
        [JsonProperty(PropertyName = "status")]
        public string StatusStr { get; set; }

        [JsonProperty(PropertyName = "isCompleted")]
        public bool IsCompleted { get; set; }

        [JsonProperty(PropertyName = "isFailed")]
        public bool IsFailed { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }
}
