/*
 * Contract for API access that exposes two clients and the current access and refresh tokens, with
 * members to set, refresh, store and restore tokens and to check expiry and authentication.
 */
using System.Threading.Tasks;
using ZennoVex.Services.Api.Networking;

namespace ZennoVex.Services.Api.Core.WebService
{
    public interface IWebService
    {
        ZennoVexApi ApiClientAutoRest { get; }
        IRestWebService ApiClient { get; }

        string AccessToken { get; }
        string RefreshToken { get; }

        void SetToken(string token, string refreshToken);

        void SetDomainUrl(string domainUrl);

        Task<bool> UpdateRefreshToken(bool forceRefresh);

        void StoreMainToken();

        void RestoreMainToken();

        bool IsTokenExpired();

        bool IsAuthenticated();
    }
}
