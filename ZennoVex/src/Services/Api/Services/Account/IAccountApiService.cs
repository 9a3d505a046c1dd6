/*
 * Contract for account calls: login parameters for a domain and user, password sign-in and token
 * refresh tied to an instance id, logout and token restore, domain and server support details,
 * impersonation with a one-time token, and push notification registration and primary location per
 * provider.
 */
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.App;
using ZennoVex.Services.Api.Models.Notifications;
using ZennoVex.Services.App.Models.App;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.Api.Services.Account
{
    public interface IAccountApiService : IApiService
    {
        Task<ResponseMetaData<AuthLoginInfo>> GetAuthParam(string domain, string userName);

        Task<ResponseMetaData<bool>> Authentication(string username, string password, string instanceId);

        /// <summary>
        /// Unlike the other sign-in calls, this one is synchronous and returns a bool directly from
        /// a token and refresh token the caller already holds.
        /// </summary>
        bool Authenticate(string token, string refreshToken);

        Task<ResponseMetaData<bool>> RefreshToken(string instanceId);

        Task<ResponseMetaData<bool>> BindRefreshToken(string refreshToken, string instanceId);

        void Logout();

        void RestoreToken();

        Task<ResponseMetaData<DomainInfoDto>> GetDomainInfo();

        Task<ResponseMetaData<ServerSupport>> GetServerSupportDetail(string version,int platform);

        Task<ResponseMetaData<string>> GetOneTimeToken(string userId);

        Task<ResponseMetaData<bool>> Impersonate(string userName, string oneTimeToken, string instanceId);

        void StartImpersonation();

        Task<ResponseMetaData<bool>> FinishImpersonation(string id);

        /// <summary>
        /// Returns a bare Task&lt;string&gt; rather than the ResponseMetaData wrapper the other
        /// calls here use.
        /// </summary>
        Task<string> GetServerName();

        Task<ResponseMetaData<bool>> PushNotificationRegistration(string registrationToken, string provider);

        Task<ResponseMetaData<bool>> PushNotificationUnregistration(string registrationToken, string provider);

        /// <summary>
        /// Only this push location call returns a NotificationPrimaryLocationDto; changing and
        /// deleting a primary location return bool.
        /// </summary>
        Task<ResponseMetaData<NotificationPrimaryLocationDto>> PushNotificationAddPrimaryLocation(string registrationToken, string locationId, string provider);

        Task<ResponseMetaData<bool>> PushNotificationChangePrimaryLocation(string registrationToken , string locationId, string provider);

        Task<ResponseMetaData<bool>> PushNotificationDeletePrimaryLocation(string registrationToken, string locationId, string provider);
    }
}
