/*
 * Request body pairing a refresh token with a device id. Both are public fields that start as
 * empty strings, so unset values serialize as "" rather than null.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.App
{
    public class BindRefreshTokenRequest
    {
        [JsonProperty(PropertyName = "refreshToken")]
        public string RefreshToken = string.Empty;

        [JsonProperty(PropertyName = "deviceId")]
        public string DeviceId = string.Empty;
    }
}
