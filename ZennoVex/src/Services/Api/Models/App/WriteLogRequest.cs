/*
 * Log entry body with a numeric level, a message and an Exception object, all written under
 * camel-case keys.
 */
using System;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.App
{
    public class WriteLogRequest
    {
        [JsonProperty(PropertyName = "logLevel")]
        public int LogLevel { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

        [JsonProperty(PropertyName = "exception")]
        public Exception Exception { get; set; }
    }
}
