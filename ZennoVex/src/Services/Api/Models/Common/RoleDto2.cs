/*
 * Describes a role assignment, with the role and the department each reduced to an id and a name.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Common
{
    /// <summary>
    /// A role assignment: the role id, its department and the role itself.
    /// </summary>
    public class RoleDto2
    {
        /// <summary>
        /// RoleId and DepartmentId are nullable, so a missing value stays null.
        /// </summary>
        [JsonProperty(PropertyName = "roleId")]
        public long? RoleId { get; set; }

        [JsonProperty(PropertyName = "departmentId")]
        public long? DepartmentId { get; set; }

        [JsonProperty(PropertyName = "role")]
        public RoleInfoModel Role { get; set; }
    }

    public class RoleInfoModel
    {
        /// <summary>
        /// Not nullable: a missing id in the nested role reads as 0.
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public long Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
    }

    /// <summary>
    /// The same id and name shape as RoleInfoModel; a missing id here also reads as 0.
    /// </summary>
    public class DepartmentInfoModelDto
    {
        [JsonProperty(PropertyName = "id")]
        public long Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
    }
}
