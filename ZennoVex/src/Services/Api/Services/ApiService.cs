/*
 * Base class for API clients that sends a request built by a caller-supplied factory and turns the
 * HTTP outcome or any exception into a ResponseMetaData whose ApiStateData holds an error or a
 * warning instead of throwing. The typed helpers unwrap an envelope, map DTOs to domain types or
 * reduce the reply to a flag, and all funnel into RunApiCallCustom<T>, which calls PerformRequest
 * and then ApiClient.SendAsync. Cancelable requests register a token source in a shared list that
 * CancelAll drains under a lock. A shared last-ping timestamp throttles the extra speed-check
 * request issued after slow successful calls.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Services.Api.Core;
using ZennoVex.Services.Api.Core.WebService;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.App;
using ZennoVex.Services.Api.Networking;
using ZennoVex.Services.Mappers;

namespace ZennoVex.Services.Api.Services
{
    public abstract class ApiService : IApiService
    {
        /// <summary>
        /// Token sources of cancelable requests that are currently in flight. Items are added and
        /// removed only while holding _cancellationLocker: PerformRequest adds one before sending
        /// and removes it in its finally block, and CancelAll removes the rest.
        /// </summary>
        private List<CancellationTokenSource> ApiCallCancellationTokens { get; } = new List<CancellationTokenSource>();

        private readonly object _cancellationLocker = new object();
        /// <summary>
        /// MinValue makes the first throttled ping check run at once, because the elapsed time is
        /// far above PingDelaySec. It is read and written without a lock.
        /// </summary>
        private DateTime _lastPingTime = DateTime.MinValue;

        /// <summary>
        /// Window in seconds during which a non-forced IsPingAcceptable call reports success
        /// without sending anything.
        /// </summary>
        private const int PingDelaySec = 300;

        /// <summary>
        /// Each access asks the Splat locator again, so the current registration is used at every
        /// call rather than one captured at construction.
        /// </summary>
        protected IMapper Mapper => Splat.Locator.Current.GetService<IApiMapper>();

        protected IWebService WebService => Splat.Locator.Current.GetService<IWebService>();
        
        protected IRestWebService ApiClient => Splat.Locator.Current.GetService<IRestWebService>();

        /// <summary>
        /// Each Create*Request helper passes the url and query parameters straight to the matching
        /// string extension and returns the message it builds.
        /// </summary>
        protected ZennoVexHttpRequestMessage CreateGetRequest(string url, params object[] queryParams)
        {
            return url.CreateGetRequest(queryParams);
        }

        protected ZennoVexHttpRequestMessage CreatePostRequest(string url, params object[] queryParams)
        {
            return url.CreatePostRequest(queryParams);
        }

        protected ZennoVexHttpRequestMessage CreatePutRequest(string url, params object[] queryParams)
        {
            return url.CreatePutRequest(queryParams);
        }

        protected ZennoVexHttpRequestMessage CreateDeleteRequest(string url, params object[] queryParams)
        {
            return url.CreateDeleteRequest(queryParams);
        }

        /// <summary>
        /// Unwraps the BaseResponseDto envelope and returns only its Data. On failure Response
        /// keeps its default while ApiStateData carries the error, and a null inner result is
        /// passed on as null.
        /// </summary>
        protected virtual async Task<ResponseMetaData<T>> RunApiCall<T>(Func<ZennoVexHttpRequestMessage> requestFactory, Func<ResponseData<BaseResponseDto<T>>, ApiErrorInfo> serverErrorProvider = null, CancellationToken cancellationToken = default) where T : class
        {
            var response = await RunApiCallCustom<BaseResponseDto<T>>(requestFactory, serverErrorProvider, cancellationToken);
            if (response == null) return null;

            var result = new ResponseMetaData<T>
            {
                ApiStateData = response.ApiStateData,
            };

            if (response.IsSuccess)
            {
                result.Response = response.Response?.Data;
            }

            return result;
        }

        /// <summary>
        /// Same envelope handling as above, but a successful Data is converted from TDto to TDomain
        /// through the locator-resolved mapper. The mapper is never called on failure.
        /// </summary>
        protected virtual async Task<ResponseMetaData<TDomain>> RunApiCall<TDto, TDomain>(Func<ZennoVexHttpRequestMessage> requestFactory, Func<ResponseData<BaseResponseDto<TDto>>, ApiErrorInfo> serverErrorProvider = null, CancellationToken cancellationToken = default) where TDto : class
        {
            var response = await RunApiCall<TDto>(requestFactory, serverErrorProvider, cancellationToken);
            if (response == null) return null;

            var result = new ResponseMetaData<TDomain>
            {
                ApiStateData = response.ApiStateData,
            };

            if (response.IsSuccess)
            {
                result.Response = Mapper.Map<TDto, TDomain>(response.Response);
            }

            return result;
        }

        /// <summary>
        /// Same flow as RunApiCall&lt;T&gt;, with BaseSelnerioResponseDto as the envelope whose
        /// Data is returned.
        /// </summary>
        protected virtual async Task<ResponseMetaData<T>> RunApiCallSelnerio<T>(Func<ZennoVexHttpRequestMessage> requestFactory, Func<ResponseData<BaseSelnerioResponseDto<T>>, ApiErrorInfo> serverErrorProvider = null, CancellationToken cancellationToken = default) where T : class
        {
            var response = await RunApiCallCustom<BaseSelnerioResponseDto<T>>(requestFactory, serverErrorProvider, cancellationToken);
            if (response == null) return null;

            var result = new ResponseMetaData<T>
            {
                ApiStateData = response.ApiStateData,
            };

            if (response.IsSuccess)
            {
                result.Response = response.Response?.Data;
            }

            return result;
        }

        /// <summary>
        /// Builds on the single-type overload above and maps the unwrapped TDto to TDomain only
        /// when the call succeeded.
        /// </summary>
        protected virtual async Task<ResponseMetaData<TDomain>> RunApiCallSelnerio<TDto, TDomain>(Func<ZennoVexHttpRequestMessage> requestFactory, Func<ResponseData<BaseSelnerioResponseDto<TDto>>, ApiErrorInfo> serverErrorProvider = null, CancellationToken cancellationToken = default) where TDto : class
        {
            var response = await RunApiCallSelnerio<TDto>(requestFactory, serverErrorProvider, cancellationToken);
            if (response == null) return null;

            var result = new ResponseMetaData<TDomain>
            {
                ApiStateData = response.ApiStateData,
            };

            if (response.IsSuccess)
            {
                result.Response = Mapper.Map<TDto, TDomain>(response.Response);
            }

            return result;
        }

        /// <summary>
        /// Returns the inner result unchanged, so Response is whatever body object was parsed, with
        /// no envelope and no mapping.
        /// </summary>
        protected virtual async Task<ResponseMetaData<object>> RunApiCallNoResponse(Func<ZennoVexHttpRequestMessage> requestFactory, Func<ResponseData<object>, ApiErrorInfo> serverErrorProvider = null, CancellationToken cancellationToken = default)
        {
            return await RunApiCallCustom(requestFactory, serverErrorProvider, cancellationToken);
        }

        /// <summary>
        /// Response is true only when the call succeeded and a body object came back. A successful
        /// call without a body gives false, and failure leaves the bool default.
        /// </summary>
        protected virtual async Task<ResponseMetaData<bool>> RunApiCallHasResponse(Func<ZennoVexHttpRequestMessage> requestFactory, Func<ResponseData<object>, ApiErrorInfo> serverErrorProvider = null, CancellationToken cancellationToken = default)
        { 
            var response = await RunApiCallCustom(requestFactory, serverErrorProvider, cancellationToken);
            if (response == null) return null;

            var result = new ResponseMetaData<bool>
            {
                ApiStateData = response.ApiStateData,
            };

            if (response.IsSuccess)
            {
                result.Response = response.Response != null;
            }

            return result;
        }

        /// <summary>
        /// Response mirrors only the success state and ignores the body entirely.
        /// </summary>
        protected virtual async Task<ResponseMetaData<bool>> RunApiCallEmptyResponse(Func<ZennoVexHttpRequestMessage> requestFactory, Func<ResponseData<object>, ApiErrorInfo> serverErrorProvider = null, CancellationToken cancellationToken = default)
        {
            var response = await RunApiCallCustom(requestFactory, serverErrorProvider, cancellationToken);
            if (response == null) return null;

            return new ResponseMetaData<bool>
            {
                ApiStateData = response.ApiStateData,
                Response = response.IsSuccess
            };
        }
        /// <summary>
        /// For replies without an envelope: the whole TDto is mapped to TDomain on success.
        /// </summary>
        protected virtual async Task<ResponseMetaData<TDomain>> RunApiCallCustom<TDto, TDomain>(Func<ZennoVexHttpRequestMessage> requestFactory, Func<ResponseData<TDto>, ApiErrorInfo> serverErrorProvider = null, CancellationToken cancellationToken = default) where TDto : class
        {
            var response = await RunApiCallCustom<TDto>(requestFactory, serverErrorProvider, cancellationToken);
            if (response == null) return null;

            var result = new ResponseMetaData<TDomain>
            {
                ApiStateData = response.ApiStateData,
            };

            if (response.IsSuccess)
            {
                result.Response = Mapper.Map<TDto, TDomain>(response.Response);
            }

            return result;
        }

        /// <summary>
        /// Core of every typed helper. The factory runs inside the try, so an exception while
        /// building the request becomes a ClientError instead of escaping. In the shown code this
        /// method never returns null.
        /// </summary>
        protected virtual async Task<ResponseMetaData<T>> RunApiCallCustom<T>(Func<ZennoVexHttpRequestMessage> requestFactory, Func<ResponseData<T>, ApiErrorInfo> serverErrorProvider = null, CancellationToken cancellationToken = default) where T : class
        {
            ResponseMetaData<T> metaData = new ResponseMetaData<T>();
            try
            {
                var request = requestFactory();
                var response = await PerformRequest<T>(request, cancellationToken);
                
                // A 401 triggers one token refresh, but the request is not resent. A successful
                // refresh rewrites the status to 400, so GetServerError reports BadRequest instead
                // of TokenExpiredError. A failed or throwing refresh keeps 401, which maps to
                // TokenExpiredError.
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    
                    try
                    {
                        if (await WebService.UpdateRefreshToken(true))
                        {
                            response.StatusCode = HttpStatusCode.BadRequest;
                        }
                        else
                        {
                            response.StatusCode = HttpStatusCode.Unauthorized;
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.TrackError();
                        response.StatusCode = HttpStatusCode.Unauthorized;
                    }
                    
                }
                
                if (response.IsSuccessStatusCode)
                {
                    metaData.Response = response.ResponseObject;
                }
                else
                {
                    metaData.ApiStateData.ApiErrorInfo = GetServerError(response, serverErrorProvider);
                }
                
                // Set independently of success. PerformRequest computes the flag only for
                // successful responses.
                if (!response.IsConnectionPerformanceAcceptable)
                {
                    metaData.ApiStateData.ApiWarning = ApiWarning.InternetConnectionLow;
                }
            }
            catch (HttpRequestException ex)
            {
                // A transport failure counts as ManualCanceled only when the caller's own token
                // was cancelled, and as TransportError otherwise.
                metaData.ApiStateData.ApiErrorInfo = cancellationToken.IsCancellationRequested ? new ApiErrorInfo {ApiError = ApiError.ManualCanceled, Message = ex.Message } : new ApiErrorInfo { ApiError = ApiError.TransportError, Message = ex.Message };
            }
            catch (TaskCanceledException ex)
            {
                // CancelAll cancels the linked source, not the caller's token, so a call cancelled
                // that way, or timed out, is reported as ApiCallCanceled. Only cancelling the
                // token the caller passed in gives ManualCanceled.
                metaData.ApiStateData.ApiErrorInfo = cancellationToken.IsCancellationRequested ? new ApiErrorInfo {ApiError = ApiError.ManualCanceled, Message = ex.Message} : new ApiErrorInfo {ApiError = ApiError.ApiCallCanceled, Message = ex.Message};
            }
            catch (Exception ex)
            {
                metaData.ApiStateData.ApiErrorInfo = new ApiErrorInfo
                {
                    ApiError = ApiError.ClientError,
                    Message = ex.Message,
                };
            }

            return metaData;
        }

        /// <summary>
        /// Returns the raw body text without status handling. Any exception is written to the
        /// console and swallowed, so an empty string means either an empty body or a failure.
        /// </summary>
        protected async Task<string> RunApiCallString(Func<ZennoVexHttpRequestMessage> requestFactory, CancellationToken cancellationToken = default)
        {
            string response = string.Empty;
            try
            {
                var request = requestFactory();
                response = await ApiClient.SendAsync(request, cancellationToken);
            }      
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                Console.WriteLine(ex.StackTrace);
            }

            return response;
        }

        /// <summary>
        /// Only requests marked Cancelable get a token source. If the caller passed
        /// CancellationToken.None, a standalone source is created; otherwise the source is linked,
        /// so both the caller and CancelAll can cancel the request. Non-cancelable requests use the
        /// caller's token as is and are unaffected by CancelAll.
        /// </summary>
        private async Task<ResponseData<T>> PerformRequest<T>(ZennoVexHttpRequestMessage request, CancellationToken cancellationToken) where T : class
        {
            CancellationTokenSource linkedCancellationTokenSource = null;

            if (request.Cancelable)
            {
                if (cancellationToken == CancellationToken.None)
                {
                    linkedCancellationTokenSource = new CancellationTokenSource();
                    cancellationToken = linkedCancellationTokenSource.Token;
                }
                else
                {
                    linkedCancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
                    cancellationToken = linkedCancellationTokenSource.Token;
                }

                lock (_cancellationLocker)
                {
                    ApiCallCancellationTokens.Add(linkedCancellationTokenSource);
                }
            }

            try
            {
                var response = await ApiClient.SendAsync<T>(request, cancellationToken);
                if (response.IsSuccessStatusCode)
                {
                    // A failing speed check is tracked and treated as a slow connection, so it
                    // only adds a warning and never fails the call.
                    try
                    {
                        response.IsConnectionPerformanceAcceptable = await IsConnectionPerformanceAcceptable(response);
                    }
                    catch (Exception ex)
                    {
                        ex.TrackError();
                        response.IsConnectionPerformanceAcceptable = false;
                    }
                }

                return response;
            }
            finally
            {
                // Runs on success, failure and cancellation alike. If CancelAll already removed
                // the source, List.Remove finds nothing and returns false.
                if (request.Cancelable)
                {
                    lock (_cancellationLocker)
                    {
                        ApiCallCancellationTokens.Remove(linkedCancellationTokenSource);
                    }
                }
            }
        }

        /// <summary>
        /// A non-null result from the caller's provider always wins. Otherwise the status code
        /// picks the error: for example 412 gives BlockedByIP, 417 gives UserBlocked, and an
        /// unlisted code such as 500 gives UnknownServerError. The message and status are copied
        /// from the response either way.
        /// </summary>
        protected virtual ApiErrorInfo GetServerError<T>(ResponseData<T> response, Func<ResponseData<T>, ApiErrorInfo> serverErrorProvider) where T : class
        {
            var serverError = serverErrorProvider?.Invoke(response);
            if (serverError != null) return serverError;

            ApiError error;
            switch (response.StatusCode)
            {
                case HttpStatusCode.NotFound:
                    error = ApiError.NotFound;
                    break;
                case HttpStatusCode.Unauthorized:
                    error = ApiError.TokenExpiredError;
                    break;
                case HttpStatusCode.BadRequest:
                    error = ApiError.BadRequest;
                    break;
                case HttpStatusCode.RequestTimeout:
                case HttpStatusCode.GatewayTimeout:
                    error = ApiError.TransportError;
                    break;
                case HttpStatusCode.NotImplemented:
                case HttpStatusCode.BadGateway:
                case HttpStatusCode.ServiceUnavailable:
                    error = ApiError.ServiceUnavailable;
                    break;
                case HttpStatusCode.Forbidden:
                    error = ApiError.Forbidden;
                    break;
                case HttpStatusCode.ExpectationFailed:
                    error = ApiError.UserBlocked;
                    break;
                case HttpStatusCode.PreconditionFailed:
                    error = ApiError.BlockedByIP;
                    break;
                default:
                    error = ApiError.UnknownServerError;
                    break;
            }

            return new ApiErrorInfo
            {
                ApiError = error,
                Message = response.Message,
                StatusCode = response.StatusCode
            };
        }

        /// <summary>
        /// DurationSec is reduced by one on the response object itself before use. For example, a
        /// duration of 1.5 becomes 0.5, which is below 1 and is judged acceptable without further
        /// checks.
        /// </summary>
        private async Task<bool> IsConnectionPerformanceAcceptable<T>(ResponseData<T> response)
        {
            response.DurationSec -= 1;
            if (response.DurationSec < 1)
                return true; // too small time to make a valid decision

            // A slow upload forces a ping that ignores the throttle, and the ping's result alone
            // decides. Example: RequestSize 1048576 with DurationSec 3, reduced to 2, gives
            // 1048576 / 2 / 1024 = 512, which is below 1024, so a ping is sent. The download side
            // is then not checked.
            if (response.RequestSize > 0 && (response.RequestSize / response.DurationSec / 1024) < 1024)
                return await IsPingAcceptable(512, true);

            // Download rate below 512 falls back to a throttled ping. Example: ResponseSize 524288
            // over a reduced duration of 2 gives 256, so IsPingAcceptable(512) runs. Within 300
            // seconds of the last ping it returns true at once. An empty response skips the ping
            // and counts as acceptable.
            return !(response.ResponseSize > 0 && (response.ResponseSize / response.DurationSec / 1024) < 512) || await IsPingAcceptable(512);
        }

        public virtual async Task<bool> IsPingAcceptable(long minDownloadSpeed, bool skipDelay = false)
        {
            // Uses local DateTime.Now for both the throttle and the timestamp.
            if (!skipDelay && (DateTime.Now - _lastPingTime).TotalSeconds < PingDelaySec)
                return true;

            // The timestamp is stored before sending as well as after, so other callers arriving
            // while this ping is in flight already fall inside the throttle window.
            _lastPingTime = DateTime.Now;

            // The lambda is invoked immediately. The ping posts an empty DomainInfoRequestDto to a
            // fixed endpoint with no meta info. It uses the default token, so neither the caller
            // nor CancelAll can cancel it, and its exceptions propagate to the caller.
            var request = new Func<ZennoVexHttpRequestMessage>(() => RestWebServiceExtensions.CreatePostRequest("OrganizationApi/v2/MobileData/checkorganization", (RequestMetaInfo)null).AddBody(new DomainInfoRequestDto()))();
            var pingResponse = await ApiClient.SendAsync<DomainInfoDto>(request, default(CancellationToken));

            _lastPingTime = DateTime.Now;

            // Same one-second reduction as in IsConnectionPerformanceAcceptable. The ping passes
            // when no body size is reported or when size / seconds / 1024 is strictly above
            // minDownloadSpeed.
            pingResponse.DurationSec -= 1;
            if (pingResponse.DurationSec < 1) return true; // too small time to make a valid decision
            return ((pingResponse.ResponseSize <= 0) || ((pingResponse.ResponseSize / pingResponse.DurationSec / 1024) > minDownloadSpeed));
        }

        /// <summary>
        /// Cancels and removes every registered source while holding the lock, so PerformRequest
        /// cannot add or remove entries mid-loop. A Cancel that throws is logged to the console,
        /// and its source is still removed, so the loop always ends.
        /// </summary>
        public void CancelAll()
        {
            lock (_cancellationLocker)
            {
                while (ApiCallCancellationTokens != null && ApiCallCancellationTokens.Count > 0)
                {
                    var tokenSource = ApiCallCancellationTokens[0];
                    try
                    {
                        tokenSource.Cancel();
                    }
                    catch (Exception)
                    {
                        Console.WriteLine("Api call already canceled");
                    }

                    ApiCallCancellationTokens.Remove(tokenSource);
                }
            }
        }
    }
}
