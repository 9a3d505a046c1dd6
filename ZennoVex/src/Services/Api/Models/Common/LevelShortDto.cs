using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Common
{
    /// <summary>
    /// A level with only its id, name, parent and hierarchy level.
    /// </summary>
    public class LevelShortDto
    {
        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "parentId")]
        public long? ParentId { get; set; }

        [JsonProperty(PropertyName = "hlevel")]
        public string Hlevel { get; set; }
    }
}
