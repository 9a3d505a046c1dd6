/*
 * Names a corporate department by a string orId, an optional numeric id and a name. DepartmentDto
 * has the same keys and types.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Common
{
    public class CorporateDepartmentDto
    {
        [JsonProperty(PropertyName = "orId")]
        public string OrId { get; set; } = null!;

        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; } = null!;
    }
}
