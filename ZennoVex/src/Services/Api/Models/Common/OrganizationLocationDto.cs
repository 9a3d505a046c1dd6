using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Common
{
    /// <summary>
    /// A location of the organization tree as the search service sends it.
    /// </summary>
    public class OrganizationLocationDto
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "shortName")]
        public string ShortName { get; set; }

        [JsonProperty(PropertyName = "parentId")]
        public string ParentId { get; set; }

        [JsonProperty(PropertyName = "organizationId")]
        public string OrganizationId { get; set; }

        [JsonProperty(PropertyName = "levelId")]
        public string LevelId { get; set; }

        [JsonProperty(PropertyName = "levelName")]
        public string LevelName { get; set; }
    }

    /// <summary>
    /// Body of a search below a location: the text and how many to return.
    /// </summary>
    public class OrganizationLocationRequest
    {
        [JsonProperty(PropertyName = "searchTerm")]
        public string SearchTerm { get; set; }

        [JsonProperty(PropertyName = "limit")]
        public int Limit { get; set; }
    }
}
