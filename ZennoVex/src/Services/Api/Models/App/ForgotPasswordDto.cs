/*
 * Response to a password reset request: a message, an error flag, and two flags saying whether the
 * user signs in through Active Directory or Google.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.App
{
    public class ForgotPasswordDto
    {
        [JsonProperty(PropertyName = "Message")]
        public string Message { get; set; }

        [JsonProperty(PropertyName = "error")]
        public bool Error { get; set; }

        [JsonProperty(PropertyName = "isUserAuthenticatedViaActiveDirectory")]
        public bool IsUserAuthenticatedViaActiveDirectory { get; set; }

        [JsonProperty(PropertyName = "isUserAuthenticatedViaGoogleSignIn")]
        public bool IsUserAuthenticatedViaGoogleSignIn { get; set; }
    }
}
