/*
 * Names a department by a string orId, an optional numeric id and a name. CorporateDepartmentDto
 * has the identical shape.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Common
{
    public class DepartmentDto
    {
        [JsonProperty(PropertyName = "orId")]
        public string OrId { get; set; } = null!;

        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; } = null!;
    }
}
