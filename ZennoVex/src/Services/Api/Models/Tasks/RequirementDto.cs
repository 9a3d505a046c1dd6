/*
 * Describes one requirement entry on a distributed task: id, title, value, type, status and update
 * time.
 */
#nullable enable
using Newtonsoft.Json;
using System;

namespace ZennoVex.Services.Api.Models.Tasks
{
    public class RequirementDto
    {
        [JsonProperty(PropertyName = "id")]
        public string? Id { get; set; }

        [JsonProperty(PropertyName = "Title")]
        public string? Title { get; set; }

        [JsonProperty(PropertyName = "value")]
        public string? Value { get; set; }

        [JsonProperty(PropertyName = "Type")]
        public string? Type { get; set; }

        [JsonProperty(PropertyName = "Status")]
        public int Status { get; set; }

        [JsonProperty(PropertyName = "updatedAt")]
        public DateTime? UpdatedAt { get; set; }

        /// <summary>
        /// Starts as true, so a missing Optional key keeps it true; only an explicit false or null
        /// in the JSON changes it.
        /// </summary>
        [JsonProperty(PropertyName = "Optional")]
        public bool? Optional { get; set; } = true;
    }
}
