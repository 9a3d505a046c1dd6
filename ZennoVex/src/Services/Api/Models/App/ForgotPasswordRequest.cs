/*
 * Password reset request body carrying the user name under "userName".
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.App
{
    public class ForgotPasswordRequest
    {
        [JsonProperty(PropertyName = "userName")]
        public string UserName { get; set; }
    }
}
