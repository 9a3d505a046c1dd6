/*
 * Pairs one fully expanded corporate task with a list of DistributedTask20Dto records, under the
 * PascalCase keys CorporateTask and DistrTasks.
 */
#nullable enable
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ZennoVex.Services.Api.Models.Tasks
{
    public class CorporateTaskWithDistributionDto
    {
        [JsonProperty(PropertyName = "CorporateTask")]
        public CorporateTaskDtoFull? CorporateTask { get; set; }

        [JsonProperty(PropertyName = "DistrTasks")]
        public IList<DistributedTask20Dto>? DistributedTasks { get; set; }
    }
}
