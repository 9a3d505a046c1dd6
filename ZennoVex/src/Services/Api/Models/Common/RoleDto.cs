using System;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Common
{
    /// <summary>
    /// The role as the services send it: ZennoVexApiModelsCommonRoleModel with its level and
    /// update time.
    /// </summary>
    public class RoleDto : ZennoVexApiModelsCommonRoleModel
    {
        [JsonProperty(PropertyName = "level")]
        public LevelItemDto Level { get; set; }

        [JsonProperty(PropertyName = "updatedAt")]
        public DateTime? UpdatedAt { get; set; }

        [JsonProperty(PropertyName = "permissions")]
        public ZennoVexCommonRolesPermissionsDto Permissions { get; set; }

        [JsonProperty(PropertyName = "isManagedByUser")]
        public bool IsManagedByUser { get; set; }
    }
}
