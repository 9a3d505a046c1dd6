/*
 * Holds the current access and refresh tokens and the server domain, and pushes them into the API
 * clients and the services that send authenticated requests. SetDomainUrl should run before
 * SetToken, because InitDependencies builds URLs from the stored domain. SetToken reads the expiry
 * from the JWT, and IsTokenExpired and UpdateRefreshToken use it to decide whether AccountService
 * must refresh. StoreMainToken and RestoreMainToken keep one saved token pair that can be
 * reapplied later.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using FFImageLoading;
using Newtonsoft.Json;
using Splat;
using ZennoVex.Controls.WebViewExtendedControl;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Providers.File;
using ZennoVex.Services.Api.Networking;
using ZennoVex.Services.Api.Services.Common;
using ZennoVex.Services.App.Services.Account;
using ZennoVex.Services.Utilities.Permissions;
using Xamarin.Essentials;

namespace ZennoVex.Services.Api.Core.WebService
{
    public class WebService : IWebService
    {
        public string AccessToken { get; private set; }
        public string RefreshToken { get; private set; }

        private string _domain;
        private string _storedAccessToken = string.Empty;
        private string _storedRefreshToken = string.Empty;
        /// <summary>
        /// Set at construction, so IsTokenExpired returns true until a token with a readable expiry
        /// is set.
        /// </summary>
        private DateTime _tokenExpirationTime = DateTime.Now;
        private const string TokenType = "Bearer";

        public ZennoVexApi ApiClientAutoRest { get; }
        public IRestWebService ApiClient => Splat.Locator.Current.GetService<IRestWebService>();
        private IPermissionService PermissionService => Splat.Locator.Current.GetService<IPermissionService>();
        private IAccountService AccountService => Splat.Locator.Current.GetService<IAccountService>();

        public WebService()
        {
            ApiClientAutoRest = new ZennoVexApi();
        }

        public void SetToken(string token, string refreshToken)
        {
            AccessToken = token;
            RefreshToken = refreshToken;

            // Both tokens are stored first. If either is blank, IsAuthenticated or refresh
            // reflects that at once, but headers and dependent services keep whatever token they
            // had before.
            if (string.IsNullOrWhiteSpace(AccessToken) ||
                string.IsNullOrWhiteSpace(RefreshToken))
            {
                return;
            }

            try
            {
                // A malformed token throws here, before any state changes. ValidTo is UTC and is
                // converted to local time to compare with DateTime.Now.
                var tokenData = new JwtSecurityToken(AccessToken);
                _tokenExpirationTime = tokenData.ValidTo.ToLocalTime();
                ApiClientAutoRest.HttpClient.DefaultRequestHeaders.Authorization =
                    new AuthenticationHeaderValue(TokenType, AccessToken);

                ApiClient.SetToken(TokenType, AccessToken);
                InitDependencies();
            }
            catch (Exception ex)
            {
                ex.TrackError();
            }
        }

        public void SetDomainUrl(string domainUrl)
        {
            try
            {
                // Empty input keeps the previous domain and base URLs.
                if (string.IsNullOrWhiteSpace(domainUrl))
                {
                    return;
                }
                _domain = domainUrl;
                var serverUrl = $"https://{domainUrl}";

                ApiClientAutoRest.BaseUri = new Uri(serverUrl + "/api");
                ApiClient.BaseUrl = serverUrl;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                throw;
            }
        }

        /// <summary>
        /// Copies the token into image loading, permission parsing, web views, attachments and the
        /// file provider. The file provider gets the full "Bearer token" value; the others get the
        /// bare token.
        /// </summary>
        private void InitDependencies()
        {
            var serverUrl = $"https://{_domain}";
            ImageService.Instance.Config.HttpClient.DefaultRequestHeaders.Authorization =
                new AuthenticationHeaderValue(TokenType, AccessToken);
            PermissionService.ParseToken(AccessToken);
            WebViewExtendedUtil.AccessToken = AccessToken;
            WebViewExtendedUtil.BaseUrl = serverUrl;
            WebViewExtendedUtil.Domain = _domain;
            AttachmentHelper.Url = serverUrl;
            Splat.Locator.Current.GetService<IAttachmentApiService>().AccessToken = AccessToken;
            Splat.Locator.Current.GetService<IFileProvider>().AccessToken =
                $"{TokenType} {AccessToken}";
        
            Splat.Locator.Current.GetService<IPermissionService>().ParseToken(AccessToken);
        }

        public void StoreMainToken()
        {
            _storedAccessToken = AccessToken;
            _storedRefreshToken = RefreshToken;
        }

        public void RestoreMainToken()
        {
            // Reapplies through SetToken, so if nothing was stored, the empty pair only clears the
            // current tokens and leaves the headers as they were.
            SetToken(_storedAccessToken, _storedRefreshToken);
        }

        public bool IsTokenExpired()
        {
            // For example, an expiry of 10:00:05 checked at 10:00:00 leaves 5 seconds, so the
            // token is not expired; at 10:00:05 or later it is.
            return _tokenExpirationTime.Subtract(DateTime.Now).TotalSeconds <= 0;
        }

        public bool IsAuthenticated()
        {
            return !string.IsNullOrEmpty(AccessToken);
        }
        
        /// <summary>
        /// Returns true without a network call while the token is valid and the refresh is not
        /// forced. Returns false when there is no refresh token or no internet. Otherwise returns
        /// AccountService's refresh result.
        /// </summary>
        public async Task<bool> UpdateRefreshToken(bool forceRefresh)
        {
            if (!forceRefresh && !IsTokenExpired())
                return true;

            if (string.IsNullOrWhiteSpace(RefreshToken))
            {
                return false;
            }

            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                return false;
            }

            return await AccountService.RefreshToken();
        }
    }
}
