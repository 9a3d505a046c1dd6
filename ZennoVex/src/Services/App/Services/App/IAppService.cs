/*
 * Declares app-wide configuration and data access: domain and HTTP URLs, sign-in flow flags,
 * saving and loading parameters, instance id, score coloring, file streams, translations and
 * remote logging.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models.Multilingual;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.App.Services.App
{
    public interface IAppService : INetworkingService
    {
        string DomainUrl { get; }
        string HttpUrl { get; }
        bool IsAutoRedirectEnabled { get; set; }
        bool IsBypassAutoRedirect { get; set; }
        bool SendUserNameToIdP { get; set; }
        bool HasActiveSSOProvider { get; set; }
        bool ResetPasswordEnabled { get; set; }
        bool IsLaunchingFlow { get; set; }
        Task SaveParams();
        Task LoadParams();
        Task<bool> SetDomainUrl(string domainUrl);

        Task<string> GetInstanceId();

        Task SynchronizeAppData();

        /// <summary>
        /// Both coloring calls return CustomColoring; the names separate a synchronization from a
        /// read.
        /// </summary>
        Task<CustomColoring> SynchronizeScoreCustomColoringConfig();

        Task<CustomColoring> GetScoreCustomColoringConfig();

        /// <summary>
        /// The cancellation token defaults to none, so callers that never abort may omit it.
        /// </summary>
        Task<Stream> GetFileStream(string fileUrl, CancellationToken cancellationToken = default);

        Task<TranslationResourcesDto> GetTranslationResources(string local);

        /// <summary>
        /// Writing a log reports success as a bool and takes an optional exception alongside the
        /// message.
        /// </summary>
        Task<bool> WriteLog(LogLevel logLevel, string message, System.Exception exception = null);
    }
}
