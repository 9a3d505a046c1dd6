/*
 * Domain settings read from the server's JSON: auth type, login and logout URLs, organization,
 * SAML and IdP flags, and an app support level.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.App
{
    public class DomainInfoDto
    {
        [JsonProperty(PropertyName = "authType")]
        public int AuthType { get; set; }

        [JsonProperty(PropertyName = "loginUrl")]
        public string LoginUrl { get; set; }

        [JsonProperty(PropertyName = "logoutUrl")]
        public string LogoutUrl { get; set; }

        [JsonProperty(PropertyName = "organizationName")]
        public string OrganizationName { get; set; }

        [JsonProperty(PropertyName = "hasSAMLProviders")]
        public bool HasSAMLProviders { get; set; }

        [JsonProperty(PropertyName = "sendUserNameToIdP")]
        public bool SendUserNameToIdP { get; set; }

        [JsonProperty(PropertyName = "appSupportLevel")]
        public int AppSupportLevel { get; set; }

        /// <summary>
        /// Defaults to true, so a response without this key still allows password reset. The other
        /// bools default to false and the ints to 0.
        /// </summary>
        [JsonProperty(PropertyName = "resetPasswordEnabled")]
        public bool ResetPasswordEnabled { get; set; } = true;
    }
}
