/*
 * Pairs a full role object with a full department object and a level id. It is the expanded
 * counterpart of ShortRoleDepartmentDto and is used by CorporateTaskDtoFull.
 */
#nullable enable
using Newtonsoft.Json;
using ZennoVex.Services.Api.Models.Common;

namespace ZennoVex.Services.Api.Models.Tasks
{
    public class RoleDepartmentDto
    {
        [JsonProperty(PropertyName = "role")]
        public RoleDto? Role { get; set; }

        [JsonProperty(PropertyName = "department")]
        public DistributionDepartmentDto? Department { get; set; }

        [JsonProperty(PropertyName = "levelId")]
        public long? LevelId { get; set; }
    }
}
