/*
 * Wraps a short-form corporate task together with two flags in one JSON object.
 */
#nullable enable
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Tasks
{
    public class CorporateTaskWrapperDto
    {
        /// <summary>
        /// Starts as true and stays true unless the JSON or the caller sets false.
        /// </summary>
        [JsonProperty(PropertyName = "DistributeAutomaticaly")]
        public bool DistributeAutomaticaly { get; set; } = true;

        [JsonProperty(PropertyName = "IsAdvancedTask")]
        public bool IsAdvancedTask { get; set; }

        [JsonProperty(PropertyName = "Task")]
        public CorporateTaskDtoShort? Task { get; set; }
    }
}
