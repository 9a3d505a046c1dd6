/*
 * Holds the server's answer about the running client version: its support level, an optional
 * end-of-life date, a message and a web app version.
 */
using System;
using Newtonsoft.Json;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.Api.Models.Common
{
    /// <summary>
    /// Whether the server still supports this client version.
    /// </summary>
    public class ServerSupportDto
    {
        /// <summary>
        /// If supportLevel is missing from the JSON, this keeps 0, which is Unsupported.
        /// </summary>
        [JsonProperty(PropertyName = "supportLevel")]
        public SupportLevels SupportLevel { get; set; }

        [JsonProperty(PropertyName = "eolDate")]
        public DateTime? EolDate { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

        [JsonProperty(PropertyName = "webAppVersion")]
        public string WebAppVersion { get; set; }
    }
}
