/*
 * Gives a role, a level and a department as ids only.
 */
#nullable enable
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Tasks
{
    public class ShortRoleDepartmentDto
    {
        /// <summary>
        /// The property is named Id but maps to the roleId key.
        /// </summary>
        [JsonProperty(PropertyName = "roleId")]
        public long? Id { get; set; }

        [JsonProperty(PropertyName = "levelId")]
        public long? LevelId { get; set; }

        [JsonProperty(PropertyName = "departmentId")]
        public long? DepartmentId { get; set; }
    }
}
