/*
 * Wraps app-level server calls: switching the base domain, loading the custom score coloring
 * setting, downloading a file as a stream, fetching translation resources for a locale, and
 * uploading a log entry. Each method builds a request through RestWebServiceExtensions and hands
 * it to a runner inherited from ApiService. WriteLog keeps static state shared by all instances,
 * so overlapping log uploads suspend failed-request tracking together and restore it once.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.App;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.Api.Models.Multilingual;
using ZennoVex.Services.Api.Networking;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Services.App;

namespace ZennoVex.Services.Api.Services.App
{
    internal class AppApiService : ApiService, IAppApiService
    {
        /// <summary>
        /// Guards the counter and the saved flag below; both are static, so the lock covers every
        /// instance.
        /// </summary>
        private static readonly object _writeLogTrackingLock = new object();
        /// <summary>
        /// Number of WriteLog calls currently in flight; only the steps from zero and back to zero
        /// touch the saved flag.
        /// </summary>
        private static int _activeWriteLogCalls;
        private static bool _savedIsTrackingFailedHttpRequest;

        public void SetDomainUrl(string domainUrl)
        {
            try
            {
                WebService.SetDomainUrl(domainUrl);
            }
            catch (Exception e)
            {
                // Writes the exception to the console, then the bare throw rethrows it with its
                // original stack trace.
                Console.WriteLine(e);
                throw;
            }
        }

        public async Task<ResponseMetaData<CustomColoring>> GetScoreCustomColoringConfig()
        {
            return await this.RunApiCall<CustomColoringDto, CustomColoring>(() =>
                    RestWebServiceExtensions.CreateGetRequest("api/admin/settings/storevisit/customcoloring"));
        }
        
        /// <summary>
        /// Passes the caller's token through so the download can be cancelled; fileUrl goes into
        /// the request unchanged.
        /// </summary>
        public async Task<ResponseMetaData<Stream>> GetFileStream(string fileUrl, CancellationToken cancellationToken = default)
        {
            return await RunApiCallCustom<Stream>(() =>
                    RestWebServiceExtensions.CreateGetRequest(fileUrl)
                , cancellationToken: cancellationToken);
        }

        public async Task<ResponseMetaData<TranslationResourcesDto>> GetTranslationResources(string local)
        {
            return await RunApiCallCustom<TranslationResourcesDto>(() => RestWebServiceExtensions.CreateGetRequest("/api/resources/staticmobile?locale={0}", local));
        }

        public async Task<ResponseMetaData<bool>> WriteLog(LogLevel logLevel, string message, Exception exception = null)
        {
            var request = new WriteLogRequest
            {
                LogLevel = (int)logLevel,
                Message = message,
                Exception = exception
            };

            // Failed-request tracking is turned off for this call, likely so a failed log upload
            // does not log itself again and loop.
            // The flag is global config, so other requests running in the meantime also go
            // untracked.
            lock (_writeLogTrackingLock)
            {
                // Only the first overlapping call saves the original value; a later one would
                // otherwise save the false that an earlier call already set. Example: calls A and
                // B overlap while tracking is on; A saves true, B skips, and the flag returns to
                // true only when the last of them finishes.
                if (_activeWriteLogCalls++ == 0)
                    _savedIsTrackingFailedHttpRequest = Config.IsTrackingFailedHttpRequest;
                Config.IsTrackingFailedHttpRequest = false;
            }

            ResponseMetaData<bool> response;

            try {

                    response = await RunApiCallHasResponse(() =>
                        RestWebServiceExtensions.CreatePutRequest("api/mobiledata/writelog")
                            .AddBody(request));
            }
            finally {
                // Runs in finally so the count drops and the flag is restored even when the upload
                // throws.
                lock (_writeLogTrackingLock)
                {
                    if (--_activeWriteLogCalls == 0)
                        Config.IsTrackingFailedHttpRequest = _savedIsTrackingFailedHttpRequest;
                }
            }
            
            return response;
        }
    }
}
