/*
 * Calls the account and push-notification endpoints of the API and keeps the shared web service's
 * tokens in step with the results. Password login and refresh calls post a form to the token
 * endpoint. On success they deserialize the token body and install it through SetToken.
 * Impersonation runs in stages: GetOneTimeToken records a one-time token, and Impersonate stores
 * the main token and holds the new pair without applying it. StartImpersonation then applies the
 * pair, FinishImpersonation ends impersonation on the server using the recorded one-time token,
 * and RestoreToken calls RestoreMainToken.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.Rest;
using Newtonsoft.Json;
using ZennoVex.Services.Api.Core;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.Api.Models.Notifications;
using ZennoVex.Services.Api.Models.App;
using ZennoVex.Services.Api.Networking;
using ZennoVex.Services.App.Models.App;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.Api.Services.Account
{
    public class AccountApiService : ApiService, IAccountApiService
    {
        private const string UsernameKeyValue = "username";
        private const string PasswordKeyValue = "password";
        private const string GrantTypeKeyValue = "grant_type";
        private const string RefreshTokenKeyValue = "refresh_token";

        /// <summary>
        /// Holds the pair received by Impersonate until StartImpersonation applies it. It starts as
        /// a new TokenDto, so calling StartImpersonation first passes that object's default values.
        /// </summary>
        private TokenDto _impersonatedToken = new TokenDto();
        /// <summary>
        /// Set by GetOneTimeToken and read by FinishImpersonation. It stays empty until the first
        /// GetOneTimeToken call.
        /// </summary>
        private string _impersonationOneTimeToken = string.Empty;

        public async Task<ResponseMetaData<AuthLoginInfo>> GetAuthParam(string domain, string userName)
        {

            // The domain and userName values fill the two query placeholders. The call is given
            // both the DTO type and the model type to return.
            return await RunApiCall<AuthLoginInfoDto, AuthLoginInfo>(() => RestWebServiceExtensions.CreateGetRequest("api/mobiledata/logininfo?domain={0}&userLogin={1}", domain, userName));
        }

        public async Task<ResponseMetaData<bool>> Authentication(string username, string password, string instanceId)
        {
            // The grant_type value reuses PasswordKeyValue, so the form sends grant_type=password
            // alongside the credentials.
            var requestContent = new FormUrlEncodedContent(new[]
            {
                new System.Collections.Generic.KeyValuePair<string, string>(UsernameKeyValue, username),
                new System.Collections.Generic.KeyValuePair<string, string>(PasswordKeyValue, password),
                new System.Collections.Generic.KeyValuePair<string, string>(GrantTypeKeyValue, PasswordKeyValue)
            });

            // For a plain login, the onetime_token query parameter is sent as an empty string.
            var response = await RunApiCallCustom<HttpOperationResponse>(() => RestWebServiceExtensions.CreatePostRequest("/api/token?deviceId={0}&onetime_token={1}", instanceId, string.Empty).AddBody(requestContent));
            if (response.IsSuccess && response.Response != null)
            {
                // The raw HTTP body is read here so its access and refresh tokens can be installed
                // before the method returns true.
                var tokenDto = JsonConvert.DeserializeObject<TokenDto>(await response.Response.Response.Content.ReadAsStringAsync());
                SetToken(tokenDto.AccessToken, tokenDto.RefreshToken);

                return new ResponseMetaData<bool> { Response = true };
            }

            // On failure, the server's state data is passed through and the stored tokens are left
            // unchanged.
            return new ResponseMetaData<bool>
            {
                ApiStateData = response.ApiStateData,
                Response = false
            };
        }

        /// <summary>
        /// Installs tokens obtained elsewhere without any network call, and it always returns true.
        /// </summary>
        public bool Authenticate(string token, string refreshToken)
        {
            SetToken(token, refreshToken);
            return true;
        }

        public async Task<ResponseMetaData<bool>> RefreshToken(string instanceId)
        {
            // With no stored refresh token, a TokenExpiredError result is returned without
            // contacting the server.
            if (string.IsNullOrWhiteSpace(WebService.RefreshToken))
            {
                return new ResponseMetaData<bool>
                {
                    ApiStateData = new ApiState { ApiErrorInfo = new ApiErrorInfo { ApiError = ApiError.TokenExpiredError } },
                    Response = false
                };
            }

            // The grant_type value reuses RefreshTokenKeyValue, so the form sends
            // grant_type=refresh_token together with the stored refresh token.
            var requestContent = new FormUrlEncodedContent(new[]
            {
                new System.Collections.Generic.KeyValuePair<string, string>(RefreshTokenKeyValue, WebService.RefreshToken),
                new System.Collections.Generic.KeyValuePair<string, string>(GrantTypeKeyValue, RefreshTokenKeyValue)
            });

            var response = await RunApiCallCustom<HttpOperationResponse>(() => RestWebServiceExtensions.CreatePostRequest("/api/token?deviceId={0}&onetime_token={1}", instanceId, string.Empty).AddBody(requestContent));
            if (response.IsSuccess && response.Response != null)
            {

                var tokenDto = JsonConvert.DeserializeObject<TokenDto>(await response.Response.Response.Content.ReadAsStringAsync());
                // The new pair replaces both the access token and the refresh token.
                SetToken(tokenDto.AccessToken, tokenDto.RefreshToken);

                return new ResponseMetaData<bool> { Response = true };
            }

            return new ResponseMetaData<bool>
            {
                ApiStateData = response.ApiStateData,
                Response = false
            };
        }

        /// <summary>
        /// Posts the refresh token and device id as a request object. On success it only reports
        /// true and does not touch the stored tokens.
        /// </summary>
        public async Task<ResponseMetaData<bool>> BindRefreshToken(string refreshToken, string instanceId)
        {
            var request = new BindRefreshTokenRequest
            {
                RefreshToken = refreshToken,
                DeviceId = instanceId
            };

            var response = await RunApiCallCustom<HttpOperationResponse>(() => RestWebServiceExtensions.CreatePostRequest("api/users/binddevice").AddBody(request));
            if (response.IsSuccess && response.Response != null)
            {
                return new ResponseMetaData<bool> { Response = true };
            }

            return new ResponseMetaData<bool>
            {
                ApiStateData = response.ApiStateData,
                Response = false
            };
        }

        /// <summary>
        /// Clears both tokens by installing empty strings. No server call is made.
        /// </summary>
        public void Logout()
        {
            Authenticate(string.Empty, string.Empty);
        }

        /// <summary>
        /// Pairs with the StoreMainToken call made in Impersonate.
        /// </summary>
        public void RestoreToken()
        {
            WebService.RestoreMainToken();
        }

        public async Task<ResponseMetaData<DomainInfoDto>> GetDomainInfo()
        {
            // Posts a new DomainInfoRequestDto with default values and returns the DTO type
            // itself.
            return await RunApiCallCustom<DomainInfoDto>(() => RestWebServiceExtensions.CreatePostRequest("OrganizationApi/v2/MobileData/checkorganization").AddBody(new DomainInfoRequestDto()));

        }

        public async Task<ResponseMetaData<ServerSupport>> GetServerSupportDetail(string version, int platform)
        {
            // The type query value is fixed at 1, while platform fills subType.
            return await RunApiCall<ServerSupportDto, ServerSupport>(() => RestWebServiceExtensions.CreateGetRequest("api/client/support?clientVersionNumber={0}&type=1&subType={1}", version, platform));
        }

        public async Task<string> GetServerName()
        {
            // The lazy quantifier makes the pattern take only the first div.
            var pattern = "<div>(.*?)</div>";

            var response = await RunApiCallString(() => RestWebServiceExtensions.CreateGetRequest("servername.aspx"));

            // Line breaks are removed first because '.' does not match a newline by default.
            // Without this, a div spanning several lines would not match.
            response = response.Replace("\r", "").Replace("\n", "");
            var rgx = new System.Text.RegularExpressions.Regex(pattern);

            // If nothing matches, Value is an empty string and the method returns an empty name.
            var serverNameElement = rgx.Match(response).Value;

            // Stripping the tags and any <br /> leaves the inner text, which is then trimmed. For
            // example, '<div> srv1<br /></div>' gives 'srv1'.
            var serverName = serverNameElement.Replace("<div>", "").Replace("</div>", "").Replace("<br />", "");
            return serverName.Trim();
        }

        public async Task<ResponseMetaData<string>> GetOneTimeToken(string userId)
        {
            var response = await RunApiCallCustom<OneTimeLoginDto>(() => RestWebServiceExtensions.CreatePostRequest("api/users/{0}/onetimelogintoken", userId));
            var returnValue = new ResponseMetaData<string>
            {
                ApiStateData = response.ApiStateData,
                Response = response.Response?.Token
            };

            // The value is stored even when it is null after a failed call, and it overwrites any
            // earlier one-time token.
            _impersonationOneTimeToken = returnValue.Response;

            return returnValue;
        }

        public async Task<ResponseMetaData<bool>> Impersonate(string userName, string oneTimeToken, string instanceId)
        {
            // Sends the user name with an empty password; the one-time token goes in the query
            // string instead.
            var requestContent = new FormUrlEncodedContent(new[]
            {
                new System.Collections.Generic.KeyValuePair<string, string>(UsernameKeyValue, userName),
                new System.Collections.Generic.KeyValuePair<string, string>(PasswordKeyValue, string.Empty),
                new System.Collections.Generic.KeyValuePair<string, string>(GrantTypeKeyValue, PasswordKeyValue)
            });

            var response = await RunApiCallCustom<HttpOperationResponse>(() => RestWebServiceExtensions.CreatePostRequest("/api/token?deviceId={0}&onetime_token={1}", instanceId, oneTimeToken).AddBody(requestContent));
            if (response.IsSuccess && response.Response != null)
            {
                var content = await response.Response?.Response.Content.ReadAsStringAsync();

                // StoreMainToken runs before the impersonated pair is kept. This method never
                // calls SetToken, so the switch waits for StartImpersonation.
                WebService.StoreMainToken();
                _impersonatedToken = JsonConvert.DeserializeObject<TokenDto>(content);


                return new ResponseMetaData<bool> { Response = true };
            }

            return new ResponseMetaData<bool>
            {
                ApiStateData = response.ApiStateData,
                Response = false
            };
        }

        public void StartImpersonation()
        {
            SetToken(_impersonatedToken.AccessToken, _impersonatedToken.RefreshToken);
        }

        public async Task<ResponseMetaData<bool>> FinishImpersonation(string id)
        {
            // The id and the one-time token recorded by GetOneTimeToken fill the path. Restoring
            // the main token is left to RestoreToken.
            return await RunApiCallHasResponse(() => RestWebServiceExtensions.CreatePostRequest("api/users/{0}/endimpersonation/{1}", id, _impersonationOneTimeToken));
        }

        /// <summary>
        /// Every SetToken call this class makes on the web service passes through here.
        /// </summary>
        private void SetToken(string token, string refreshToken)
        {
            WebService.SetToken(token, refreshToken);
        }

        public async Task<ResponseMetaData<bool>> PushNotificationRegistration(string registrationToken, string provider)
        {
            var requestModel = new PushNotificationRegistrationDto { RegistrationToken = registrationToken, ProviderType = provider };
            return await RunApiCallHasResponse(() => RestWebServiceExtensions.CreatePostRequest("api/pushnotification/registration").AddBody(requestModel));
        }

        public async Task<ResponseMetaData<bool>> PushNotificationUnregistration(string registrationToken, string provider)
        {
            var requestModel = new PushNotificationRegistrationDto { RegistrationToken = registrationToken, ProviderType = provider };
            // Unregistration uses PUT to a delete path, with the same body shape as registration.
            return await RunApiCallHasResponse(() => RestWebServiceExtensions.CreatePutRequest("api/pushnotification/registration/delete").AddBody(requestModel));
        }

        public async Task<ResponseMetaData<NotificationPrimaryLocationDto>> PushNotificationAddPrimaryLocation(string registrationToken, string locationId, string provider)
        {
            var requestModel = new PushNotificationPrimaryLocationRequest { RegistrationToken = registrationToken, ProviderType = provider, LocationId = locationId };
            return await
                RunApiCall<NotificationPrimaryLocationDto>(() => RestWebServiceExtensions.CreatePostRequest("api/pushnotification/locregistration/add").AddBody(requestModel));
        }

        public async Task<ResponseMetaData<bool>> PushNotificationChangePrimaryLocation(string registrationToken, string locationId, string provider)
        {
            var requestModel = new PushNotificationPrimaryLocationRequest { RegistrationToken = registrationToken, ProviderType = provider, LocationId = locationId };
            var result = await
                RunApiCallCustom<ChangeNotificationPrimaryLocationDto>(() => RestWebServiceExtensions.CreatePostRequest("api/pushnotification/locregistration/change").AddBody(requestModel));
            // Here, success means the response body is not null. The delete variant below relies
            // on IsSuccess instead.
            return new ResponseMetaData<bool>
            {
                ApiStateData = result.ApiStateData,
                Response = result.Response != null
            };
        }

        public async Task<ResponseMetaData<bool>> PushNotificationDeletePrimaryLocation(string registrationToken, string locationId, string provider)
        {
            var requestModel = new PushNotificationPrimaryLocationRequest { RegistrationToken = registrationToken, ProviderType = provider, LocationId = locationId };
            var result =
                await RunApiCallCustom<ChangeNotificationPrimaryLocationDto>(() => RestWebServiceExtensions.CreatePutRequest("api/pushnotification/locregistration/delete").AddBody(requestModel));

            // Only IsSuccess decides the result; the response body is ignored.
            return new ResponseMetaData<bool>()
            {
                ApiStateData = result.ApiStateData,
                Response = result.IsSuccess
            };
        }
    }
}
