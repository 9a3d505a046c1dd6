/*
 * Response envelope built on BaseResponseDto whose payload is a one-time login token read from
 * "token".
 */
namespace ZennoVex.Services.Api.Models.App
{
    public class OneTimeLoginResponse : BaseResponseDto<OneTimeLoginDto>
    {
    }

    public class OneTimeLoginDto
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "token")]
        public string Token { get; set; }
    }
}
