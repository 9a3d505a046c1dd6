/*
 * Extends HttpClient so that a failed or unauthorized send returns a synthetic HttpResponseMessage
 * instead of throwing. A 401 response becomes an empty 401. An exception becomes 503 with a
 * connection alert when there is no internet, 408 with a timeout alert on a timeout, and 400
 * otherwise. ServiceClientExtended gives generated REST clients such a client, built from the
 * HttpClientHandler registered with Splat and the RestWebService default timeout.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Microsoft.Rest;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Services.Api.Networking;
using ZennoVex.Services.Utilities.Error;
using Xamarin.Essentials;

namespace ZennoVex.Services.Api.Core.WebService.ApiClientExtensions
{
    public class HttpClientExtended : HttpClient
    {
        public Func<bool, Task<bool>> OnRefreshToken;
        public HttpClientExtended(HttpClientHandler messageHandler) : base(messageHandler)
        {
            
        }

        /// <summary>
        /// This hides HttpClient.SendAsync rather than overriding it, so the wrapping applies only
        /// when the call goes through a HttpClientExtended-typed reference.
        /// </summary>
        public async Task<HttpResponseMessage> SendAsync(HttpRequestMessage _httpRequestMessage, CancellationToken cancellationToken = default)
        {
            try
            {
                var response = await BaseSendAsync(_httpRequestMessage, cancellationToken).ConfigureAwait(false);
                var statusCode = response.StatusCode;
                // Checked after the response arrives, so a cancellation requested during the send
                // still throws. With internet access, the catch then sees it as requested and
                // returns 400 instead of 408.
                cancellationToken.ThrowIfCancellationRequested();

                if (statusCode == HttpStatusCode.Unauthorized)
                {
                    // The original response is replaced, so callers get the 401 status but none of
                    // its body or headers.
                    return new HttpResponseMessage(HttpStatusCode.Unauthorized);
                }

                return response;
            }
            catch (Exception ex)
            {
                ex.TrackError();
                System.Console.WriteLine("Client error: HttpClientExtended");
                // Connectivity is checked first, so with no internet every exception, a timeout
                // included, maps to 503.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    Locator.Current.GetService<IErrorService>().BadConnectionErrorAlert();
                    return new HttpResponseMessage(HttpStatusCode.ServiceUnavailable);
                }

                // A timeout is recognised from the message text of a WebException or from a
                // cancellation the caller did not request; other exception types fall through to 400.
                if ((ex is WebException && ex.Message.Contains("timed out"))
                    || (ex is OperationCanceledException && !cancellationToken.IsCancellationRequested))
                {
                    await UserDialogs.Instance.AlertAsync("Request timed out.");
                    return new HttpResponseMessage(HttpStatusCode.RequestTimeout);
                }

                System.Console.WriteLine(ex.StackTrace);
                return new HttpResponseMessage(HttpStatusCode.BadRequest);
            }
        }

        public async Task<HttpResponseMessage> BaseSendAsync(HttpRequestMessage _httpRequestMessage, CancellationToken cancellationToken = default)
        {
            // Calls HttpClient's own SendAsync without the mapping above, so exceptions reach the
            // caller unchanged.
            return await base.SendAsync(_httpRequestMessage, cancellationToken).ConfigureAwait(false);
        }
    }

    public class ServiceClientExtended<T> : ServiceClient<T> where T : ServiceClient<T>
    {
        /// <summary>
        /// This hides ServiceClient's HttpClient property, so code in the base class keeps using
        /// the base client.
        /// </summary>
        public HttpClientExtended HttpClient { get; set; }

        public ServiceClientExtended()
        {
            Init();
        }

        public ServiceClientExtended(params DelegatingHandler[] handlers) : base(handlers)
        {
            Init();
        }

        public ServiceClientExtended(HttpClientHandler rootHandler, params DelegatingHandler[] handlers) : base(rootHandler, handlers)
        {
            Init();
        }

        /// <summary>
        /// Every constructor runs this. The handlers given to the base are not used here; the
        /// extended client takes the Splat-registered handler instead.
        /// </summary>
        private void Init()
        {
            var rootHandler = Locator.Current.GetService<HttpClientHandler>();
            HttpClient = new HttpClientExtended(rootHandler) { Timeout = RestWebService.DefaultTimeout };
        }
    }
}
