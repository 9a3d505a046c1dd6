using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ZennoVex.Services.Api.Models
{
    /// <summary>
    /// A department as the server sends it, with visibility and deletion flags.
    /// </summary>
    public class ZennoVexCommonDepartmentsDepartmentDto
    {
        public ZennoVexCommonDepartmentsDepartmentDto() { }

        /// <summary>
        /// IsDeleted is a nullable long, not a bool, so callers must compare it with a number
        /// rather than test it as true or false.
        /// </summary>
        public ZennoVexCommonDepartmentsDepartmentDto(long? id = default(long?), string name = default(string), bool? isHidden = default(bool?), long? isDeleted = default(long?))
        {
            Id = id;
            Name = name;
            IsHidden = isHidden;
            IsDeleted = isDeleted;
        }
        
        /// <summary>
        /// Gets or Sets Id
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        /// <summary>
        /// Gets or Sets Name
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or Sets IsHidden
        /// </summary>
        [JsonProperty(PropertyName = "isHidden")]
        public bool? IsHidden { get; set; }

        /// <summary>
        /// Gets or Sets IsDeleted
        /// </summary>
        [JsonProperty(PropertyName = "isDeleted")]
        public long? IsDeleted { get; set; }
   }
}
