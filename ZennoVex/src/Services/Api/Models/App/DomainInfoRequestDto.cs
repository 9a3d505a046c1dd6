/*
 * Body for a domain info request. Both values are filled at construction, with the app id taken
 * from Config.GetAppId().
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.App
{
    public class DomainInfoRequestDto
    {
        [JsonProperty(PropertyName = "publicAppFlag")]
        public bool PublicAppFlag { get; set; } = true;

        [JsonProperty(PropertyName = "appId")]
        public string AppId { get; set; } = Config.GetAppId();
    }
}
