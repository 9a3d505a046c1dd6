/*
 * Declares the account contract: domain and server checks, credential or token sign-in, token
 * refresh, impersonation of another user and push-notification registration with primary
 * locations. It extends INetworkingService, so every implementation also carries the shared
 * API-state, cancellation and reset members.
 */
using System.Threading.Tasks;
using ZennoVex.Services.Api.Core;
using ZennoVex.Services.Api.Models.Notifications;
using ZennoVex.Services.App.Models.App;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.App.Services.Account
{
    public interface IAccountService : INetworkingService
    {
        Task<AppSupportLevel> GetDomainInfo();

        Task<bool> UpdateLoginPreferences(string domainValue, bool isSharedDevice);
        
        Task<ServerSupport> CheckServerSupporting();

        bool IsAuthenticated();

        AuthTypes AuthProvider { get; set; }

        string LoginUrl { get; }

        string LogoutUrl { get; }

        bool IsImpersonateMode { get; }

        bool IsImpersonateProcessing { get; }

        string WebAppVersion { get; }

        string ServerName { get; }

        Task<bool> GetAuthParam(string userName);

        /// <summary>
        /// There are two sign-in paths: Authentication takes a user name and password, while
        /// Authenticate takes an already issued token and refresh token.
        /// </summary>
        Task<bool> Authentication(string username, string password);
        
        Task<bool> Authenticate(string token, string refreshToken);

        Task<bool> Login();

        /// <summary>
        /// The ApiError argument defaults to ApiError.None, so callers may pass a reason or omit
        /// it.
        /// </summary>
        Task Logout(ApiError apiError = ApiError.None);

        Task<bool> RefreshToken();

        Task<bool> BindRefreshToken();

        /// <summary>
        /// TryToImpersonate names the target User, while StartImpersonation and FinishImpersonation
        /// take no arguments; IsImpersonateMode and IsImpersonateProcessing expose the state.
        /// </summary>
        Task<bool> TryToImpersonate(User user);

        Task<bool> StartImpersonation();

        Task<bool> FinishImpersonation();

        Task<string> GetServerName();

        Task<bool> PushNotificationRegistration(string registrationToken);

        Task<bool> PushNotificationUnregistration(string registrationToken);
            
        /// <summary>
        /// Unlike the other push calls, adding a primary location returns a
        /// NotificationPrimaryLocationDto rather than a bool.
        /// </summary>
        Task<NotificationPrimaryLocationDto> PushNotificationAddPrimaryLocation(string registrationToken, string locationId);

        Task<bool> PushNotificationChangePrimaryLocation(string registrationToken, string locationId);
          
        Task<bool> PushNotificationDeletePrimaryLocation(string registrationToken, string locationId);
    }
}
