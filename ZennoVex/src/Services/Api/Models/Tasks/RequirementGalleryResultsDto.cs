/*
 * Wraps the requirement list sent under the key taskRequirements, which stays null when that key
 * is absent.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Tasks
{
    public class RequirementGalleryResultsDto
    {
        [JsonProperty(PropertyName = "taskRequirements")]
        public List<RequirementModel> Requirements { get; set;  }
    }
}
