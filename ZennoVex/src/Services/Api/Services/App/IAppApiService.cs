/*
 * Contract for app-level calls: setting the domain url, reading the score coloring config, opening
 * a file stream, loading translation resources for a locale, and writing a log entry.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Multilingual;
using AppServices = ZennoVex.Services.App.Services.App;

using ZennoVex.Services.App.Models.Common;


namespace ZennoVex.Services.Api.Services.App
{
    public interface IAppApiService : IApiService
    {
        void SetDomainUrl(string domain);

        Task<ResponseMetaData<CustomColoring>> GetScoreCustomColoringConfig();

        Task<ResponseMetaData<Stream>> GetFileStream(string fileUrl, CancellationToken cancellationToken = default(CancellationToken));

        Task<ResponseMetaData<TranslationResourcesDto>> GetTranslationResources(string local);

        /// <summary>
        /// The exception argument is optional and defaults to null; LogLevel comes from the App
        /// services namespace through the AppServices alias.
        /// </summary>
        Task<ResponseMetaData<bool>> WriteLog(AppServices.LogLevel logLevel, string message, System.Exception exception = null);
    }
}
