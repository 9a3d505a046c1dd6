/*
 * Describes a department with its name, short name, description, and arrays of Role and Location
 * taken from the App models namespace.
 */
using ZennoVex.Services.App.Models.Common;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Common
{
    public class DistributionDepartmentDto
    {
        /// <summary>
        /// Id, Name, Description and ShortName use PascalCase keys, while roles and locations are
        /// camelCase. Serialization writes each key exactly as given.
        /// </summary>
        [JsonProperty(PropertyName = "Id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "Name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "Description")]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "ShortName")]
        public string ShortName { get; set; }

        [JsonProperty(PropertyName = "roles")]
        public Role[] Roles { get; set; }

        [JsonProperty(PropertyName = "locations")]
        public Location[] Locations { get; set; }
    }
}
