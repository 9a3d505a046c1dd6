/*
 * Sends REST calls through one lazily built HttpClient and turns each response into a ResponseData
 * result or a plain string, logging timing to the console and to analytics. GetAsync, PostAsync,
 * PutAsync and DeleteAsync build a request, attach meta info and any body, then pass it to the
 * generic SendAsync. That method either deserializes JSON, hands back the raw stream, or wraps the
 * raw request and response, depending on T. Every send runs under its own linked cancellation
 * source, kept in a shared list under a lock, so CancelAll can stop all calls in flight. Failed
 * status codes are reported as tracked errors when the config flag allows it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AppCenter.Crashes;
using Microsoft.Rest;
using Newtonsoft.Json;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Providers.Analytics;
using ZennoVex.Services.Api.Core;
using ZennoVex.Services.Api.Extensions;
using ZennoVex.Services.Api.Models;
using Xamarin.Forms;

namespace ZennoVex.Services.Api.Networking
{
    public class RestWebService : IRestWebService
    {
        public const string Cookie = "Cookie";
        public const string ApiTokenCookie = "api_token";

        /// <summary>
        /// Read only when the client is built, so a new value takes effect on the next client, for
        /// example after BaseUrl is set again.
        /// </summary>
        public static TimeSpan DefaultTimeout = TimeSpan.FromMinutes(2);
        public static TimeSpan DefaultDeferredActionsTimeout = TimeSpan.FromMinutes(3);

        private readonly object _cancellationLocker = new object();
        private string _baseUrl = string.Empty;

        private HttpClient _client;

        private JsonSerializer _serializer;

        public string BaseUrl
        {
            get => _baseUrl;
            // Setting the URL throws away the current client and builds a new one with empty
            // default headers, so an Authorization header from SetToken is lost and SetToken must
            // be called again afterwards.
            set
            {
                _baseUrl = value;
                _client?.Dispose();
                _client = null;
                // Reading Client here rebuilds the client, which has already set BaseAddress from
                // _baseUrl when it is not blank; new Uri throws on a value that is not an absolute
                // URI.
                Client.BaseAddress = new Uri(value);
            }
        }

        /// <summary>
        /// Built on first use from the HttpClientHandler registered with Splat, with the default
        /// two-minute timeout.
        /// </summary>
        private HttpClient Client
        {
            get
            {
                if (_client == null)
                {
                    var nativeMessageHandler = Locator.Current.GetService<HttpClientHandler>();
                    _client = new HttpClient(nativeMessageHandler)
                    {
                        Timeout = DefaultTimeout
                    };
                    UserAgentRequestExtension.HttpClientType = "ModernHttpClient";
                    // Gzip is only requested when the platform is not Android.
                    if (Device.RuntimePlatform != Device.Android)
                        _client.DefaultRequestHeaders.AcceptEncoding.Add(new StringWithQualityHeaderValue("gzip"));
                    if (!string.IsNullOrWhiteSpace(_baseUrl))
                        _client.BaseAddress = new Uri(_baseUrl);
                }

                return _client;
            }
        }

        /// <summary>
        /// One default-settings serializer is created lazily and shared by all deserializing calls.
        /// </summary>
        private JsonSerializer Serializer => _serializer ?? (_serializer = new JsonSerializer());

        /// <summary>
        /// Holds a linked source for each send that has not finished yet; guard every access with
        /// _cancellationLocker.
        /// </summary>
        private List<CancellationTokenSource> AllCancellationTokens { get; } = new List<CancellationTokenSource>();

        /// <summary>
        /// Sets the Authorization header on the current client's defaults, so it applies to every
        /// later request made through that client.
        /// </summary>
        public void SetToken(string tokenType, string token)
        {
            Client.DefaultRequestHeaders.Authorization =
                new AuthenticationHeaderValue(tokenType, token);
        }

        public async Task<ResponseData<T>> GetAsync<T>(
            string url,
            CancellationToken cancellationToken = default(CancellationToken),
            RequestMetaInfo requestMetaInfo = null) where T : class
        {
            var request = RestWebServiceExtensions.CreateGetRequest(url).AddMetaInfo(requestMetaInfo);
            return await SendAsync<T>(request, cancellationToken);
        }

        public async Task<ResponseData<T>> PostAsync<T>(
            string url,
            object dataContent = null,
            CancellationToken cancellationToken = default(CancellationToken),
            RequestMetaInfo requestMetaInfo = null) where T : class
        {
            var request = RestWebServiceExtensions.CreatePostRequest(url).AddMetaInfo(requestMetaInfo).AddBody(dataContent);
            return await SendAsync<T>(request, cancellationToken);
        }

        public async Task<ResponseData<T>> PutAsync<T>(
            string url,
            object dataContent = null,
            CancellationToken cancellationToken = default(CancellationToken),
            RequestMetaInfo requestMetaInfo = null) where T : class
        {
            var request = RestWebServiceExtensions.CreatePutRequest(url).AddMetaInfo(requestMetaInfo).AddBody(dataContent);
            return await SendAsync<T>(request, cancellationToken);
        }

        public async Task<ResponseData<T>> DeleteAsync<T>(
            string url,
            CancellationToken cancellationToken = default(CancellationToken),
            RequestMetaInfo requestMetaInfo = null) where T : class
        {
            var request = RestWebServiceExtensions.CreateDeleteRequest(url).AddMetaInfo(requestMetaInfo);
            return await SendAsync<T>(request, cancellationToken);
        }

        /// <summary>
        /// Non-success status codes do not throw: the result comes back with StatusCode and Message
        /// set and ResponseObject left null.
        /// </summary>
        public async Task<ResponseData<T>> SendAsync<T>(ZennoVexHttpRequestMessage request,
            CancellationToken cancellationToken) where T : class
        {
            var start = DateTime.Now;
            var result = new ResponseData<T>();
            try
            {
                // Linking lets either the caller's token or CancelAll cancel this one request
                // without affecting the caller's own source.
                var cancellationTokenSource =
                    CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
                lock (_cancellationLocker)
                {
                    AllCancellationTokens.Add(cancellationTokenSource);
                }

                // Request size is only measured for multipart and progress content, by reading the
                // content as a stream and taking its length; for other content RequestSize keeps
                // its default.
                if (request.Content is MultipartFormDataContent || request.Content is ProgressStreamContent)
                {
                    var resultData = result;
                    resultData.RequestSize = (await request.Content.ReadAsStreamAsync()).Length;
                    resultData = null;
                }

                HttpResponseMessage response;
                try
                {
                    // Awaiting the observable yields the response; Finally removes the linked
                    // source from the list whether the send completes, fails or is cancelled, and
                    // SubscribeOn starts the send on the thread pool.
                    response = await Observable.FromAsync(() => Client.SendAsync(request, cancellationTokenSource.Token))
                        .Finally(() =>
                        {
                            lock (_cancellationLocker)
                            {
                                AllCancellationTokens.Remove(cancellationTokenSource);
                            }
                        })
                        .SubscribeOn(ThreadPoolScheduler.Instance);
                    ResultLog(request.RequestUri.ToString(), start, response.StatusCode);
                }
                catch (Exception e)
                {
                    // Without a status code, ResultLog records the failure as BadRequest.
                    ResultLog(request.RequestUri.ToString(), start);
                    Console.WriteLine(e.Message);
                    Console.WriteLine(e.StackTrace);
                    // Every send failure, timeouts and cancellations included, leaves this block
                    // as an HttpRequestException carrying the original as its inner exception.
                    throw new HttpRequestException(e.Message, e);
                }


                result.StatusCode = response.StatusCode;
                result.Message = response.ReasonPhrase;
                if (response.IsSuccessStatusCode)
                {
                    // For HttpOperationResponse the body is not read; the caller gets the live
                    // request and response objects.
                    if (typeof(HttpOperationResponse).IsAssignableFrom(typeof(T)))
                    {
                        var promiseResult =
                            new HttpOperationResponse
                            {
                                Request = request,
                                Response = response
                            };
                        result.ResponseObject = promiseResult as T;
                    }
                    else if (typeof(Stream).IsAssignableFrom(typeof(T)))
                    {
                        var resultData = result;
                        resultData.ResponseObject = await response.Content.ReadAsStreamAsync() as T;
                        resultData = null;
                    }
                    else
                    {
                        var deserialized = await DeserializeAsync<T>(request.RequestUri.ToString(), response);
                        result.ResponseSize = deserialized.Size;
                        result.ResponseObject = deserialized.Data;
                        // DurationSec is only filled on this JSON path, rounded to milliseconds,
                        // for example 1.23456 seconds becomes 1.235.
                        result.DurationSec = Math.Round((DateTime.Now - start).TotalSeconds, 3);
                    }
                }
                else
                {
                    string strResult;
                    using (var resultStream = await response.Content.ReadAsStreamAsync())
                    using (StreamReader reader = new StreamReader(resultStream))
                    {
                        strResult = reader.ReadToEnd();
                    }
                    // Unauthorized responses are never reported here; other failures attach the
                    // serialized result followed by the raw body, plus the request URI.
                    if (Config.IsTrackingFailedHttpRequest &&
                        result.StatusCode != HttpStatusCode.Unauthorized)
                    {
                        var responseLog = ErrorAttachmentLog.AttachmentWithBinary(
                            Encoding.UTF8.GetBytes(result.Serialize() + "\n\n" + strResult), "Response.txt", "text/json");
                        var requestLog = ErrorAttachmentLog.AttachmentWithBinary(
                            Encoding.UTF8.GetBytes(request.RequestUri.ToString()), "RequestUri.txt", "text/json");
                        new HttpRequestException(Enum.GetName(typeof(HttpStatusCode), result.StatusCode))
                            .TrackError(request.RequestUri.ToString(), null,
                                new[] { responseLog, requestLog },
                                true);
                    }
                }
            }
            catch (TaskCanceledException e)
            {
                e.TrackError($"Timeout: {request.RequestUri}");
                throw;
            }
            catch (AggregateException e)
            {
                e.TrackError();
                // Rethrows the first inner exception; the bare throw only runs when the aggregate
                // has no inner exceptions.
                foreach (var ex in e.InnerExceptions) throw ex;
                throw;
            }
            catch (Exception e)
            {
                e.TrackError(request.RequestUri.ToString());
                throw;
            }

            return result;
        }

        /// <summary>
        /// Runs the same send pipeline but returns the response body as text on success and null on
        /// any failure status.
        /// </summary>
        public async Task<string> SendAsync(ZennoVexHttpRequestMessage request, CancellationToken cancellationToken)
        {
            var start = DateTime.Now;
            var result = new ResponseData<string>();
            try
            {
                var cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
                lock (_cancellationLocker)
                {
                    AllCancellationTokens.Add(cancellationTokenSource);
                }

                if (request.Content is MultipartFormDataContent || request.Content is ProgressStreamContent)
                {
                    var resultData = result;
                    resultData.RequestSize = (await request.Content.ReadAsStreamAsync()).Length;
                    resultData = null;
                }

                HttpResponseMessage response;
                try
                {
                    // Unlike the generic overload, this one writes the request URL to the console
                    // before sending.
                    response = await Observable.FromAsync(() =>
                        {
                            Console.WriteLine(String.Format("RestWebService.Request: {0}", request.RequestUri));
                            return Client.SendAsync(request, cancellationTokenSource.Token);
                        })
                        .Finally(() =>
                        {
                            lock (_cancellationLocker)
                            {
                                AllCancellationTokens.Remove(cancellationTokenSource);
                            }
                        })
                        .SubscribeOn(ThreadPoolScheduler.Instance);
                    ResultLog(request.RequestUri.ToString(), start, response.StatusCode);
                }
                catch (Exception e)
                {
                    ResultLog(request.RequestUri.ToString(), start);
                    Console.WriteLine(e.Message);
                    Console.WriteLine(e.StackTrace);
                    throw new HttpRequestException(e.Message, e);
                }

                result.StatusCode = response.StatusCode;
                result.Message = response.ReasonPhrase;
                if (response.IsSuccessStatusCode)
                {
                    using (var resultStream = await response.Content.ReadAsStreamAsync())
                    using (StreamReader reader = new StreamReader(resultStream))
                    {
                        string strResult = reader.ReadToEnd();
                        result.ResponseObject = strResult;
                    }
                }
                else
                {
                    // Here Unauthorized responses are reported too, and the attachment holds only
                    // the serialized result, not the response body.
                    if (Config.IsTrackingFailedHttpRequest)
                    {
                        var responseLog = ErrorAttachmentLog.AttachmentWithBinary(Encoding.UTF8.GetBytes(result.Serialize()),
                            "Response.txt", "text/json");
                        var requestLog = ErrorAttachmentLog.AttachmentWithBinary(
                            Encoding.UTF8.GetBytes(request.RequestUri.ToString()), "RequestUri.txt", "text/json");
                        new HttpRequestException(Enum.GetName(typeof(HttpStatusCode), result.StatusCode))
                            .TrackError(request.RequestUri.ToString(), null,
                                new[] { responseLog, requestLog }, false);
                    }
                }
            }
            catch (TaskCanceledException e)
            {
                e.TrackError($"Timeout: {request.RequestUri}");
                throw;
            }
            catch (AggregateException e)
            {
                e.TrackError();
                foreach (var ex in e.InnerExceptions) throw ex;
                throw;
            }

            return result.ResponseObject;
        }

        /// <summary>
        /// Records the content stream's length as the response size, then streams JSON straight
        /// into T without buffering the body into a string.
        /// </summary>
        private async Task<DeserializedResponse<T>> DeserializeAsync<T>(string url, HttpResponseMessage response)
            where T : class
        {
            var result = new DeserializedResponse<T>();
            try
            {
                using (var contentStream = await response.Content.ReadAsStreamAsync())
                {
                    result.Size = contentStream.Length;
                    using (StreamReader streamReader = new StreamReader(contentStream))
                    using (JsonTextReader reader = new JsonTextReader(streamReader))
                    {
                        result.Data = Serializer.Deserialize<T>(reader);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                Console.WriteLine(e.StackTrace);
                // Any failure while reading or parsing is turned into a JsonException wrapping the
                // original.
                throw new JsonException(e.Message, e);
            }

            return result;
        }

        /// <summary>
        /// The analytics event uses only the path, so "/api/items?page=2" is logged as
        /// "/api/items", and the time is truncated to whole seconds, so 2.7 seconds is sent as "2".
        /// </summary>
        private void ResultLog(string url, DateTime startTime, HttpStatusCode statusCode = HttpStatusCode.BadRequest)
        {
            Console.WriteLine(String.Format("RestWebService.Response: {0} Duration: {1} sec. Result code: {2}",
                url, (DateTime.Now - startTime).TotalSeconds, statusCode));
            var uri = new Uri(url);
            Locator.Current.GetService<IAnalyticsProvider>().TrackEvent("request_finished", new Dictionary<string, string>
            {
                {"name", uri.AbsolutePath},
                {"status", statusCode.ToString()},
                {"time", ((int)(DateTime.Now - startTime).TotalSeconds).ToString()},
            });
        }

        /// <summary>
        /// Cancels and removes every tracked source while holding the lock that the per-request
        /// Finally callbacks also take, so removal there finds nothing left and does nothing.
        /// </summary>
        public void CancelAll()
        {
            lock (_cancellationLocker)
            {
                for (var i = 0; i < AllCancellationTokens.Count; i++)
                {
                    var cancellationToken = AllCancellationTokens[i];
                    try
                    {
                        cancellationToken.Cancel();
                    }
                    catch (Exception)
                    {
                        // An exception from Cancel is written to the console and swallowed, so the
                        // remaining sources are still cancelled.
                        Console.WriteLine("Api call already canceled");
                    }

                    AllCancellationTokens.Remove(cancellationToken);
                    // Stepping the index back after the removal keeps it at zero, so the loop
                    // always handles the new first item until the list is empty.
                    i--;
                }
            }
        }
    }
}
