namespace ZennoVex.Services.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    /// <summary>
    /// role
    /// </summary>
    public class ZennoVexCommonRolesRoleDto
    {
        /// <summary>
        /// Initializes a new instance of the
        /// ZennoVexCommonRolesRoleDto class.
        /// </summary>
        public ZennoVexCommonRolesRoleDto()
        {
        }

        /// <summary>
        /// Initializes a new instance of the
        /// ZennoVexCommonRolesRoleDto class.
        /// </summary>
        /// <param name="name">Id</param>
        /// <param name="description">Id</param>
        /// <param name="permissions">Permissions</param>
        /// <param name="abbr">Id</param>
        public ZennoVexCommonRolesRoleDto(long? id = default(long?), string name = default(string), string description = default(string), ZennoVexCommonRolesPermissionsDto permissions = default(ZennoVexCommonRolesPermissionsDto), string abbr = default(string))
        {
            // Permissions is a reference to a separate object; when a role is serialized it is
            // written inline under the "permissions" key.
            Id = id;
            Name = name;
            Description = description;
            Permissions = permissions;
            // Abbr, like every field here, is optional and stays null when the caller leaves it
            // out.
            Abbr = abbr;
        }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets permissions.
        /// </summary>
        [JsonProperty(PropertyName = "permissions")]
        public ZennoVexCommonRolesPermissionsDto Permissions { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "abbr")]
        public string Abbr { get; set; }
    }
}
