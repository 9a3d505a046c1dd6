/*
 * Requirement settings given as a title, an optional flag and a form guid. Optional starts as true
 * and stays so when its key is absent.
 */
#nullable enable
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Tasks
{
    public class RequirementDtoShort
    {
        [JsonProperty(PropertyName = "Title")]
        public string? Title { get; set; }

        [JsonProperty(PropertyName = "Optional")]
        public bool? Optional { get; set; } = true;

        [JsonProperty(PropertyName = "CustomFormGuid")]
        public string? CustomFormGuid { get; set; }
    }
}
