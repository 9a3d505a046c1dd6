/*
 * Login details for a domain: a numeric auth type, login and logout URLs, and the organization
 * name. These are the same first four keys DomainInfoDto maps.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.App
{
    public class AuthLoginInfoDto
    {
        [JsonProperty(PropertyName = "authType")]
        public int AuthType { get; set; }

        [JsonProperty(PropertyName = "loginUrl")]
        public string LoginUrl { get; set; }

        [JsonProperty(PropertyName = "logoutUrl")]
        public string LogoutUrl { get; set; }

        [JsonProperty(PropertyName = "organizationName")]
        public string OrganizationName { get; set; }
    }
}
