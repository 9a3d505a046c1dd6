/*
 * Sends the app's calls to the REST API and turns JSON replies into typed results. One ZennoVexApi
 * holds the base address, the JSON settings and the HttpClient inherited from ServiceClient, and
 * four operation groups each keep a reference back to it. Each operation builds a relative path
 * with escaped ids and query values and passes it, with an optional body, to
 * SendWithHttpMessagesAsync. That method serializes the body, sends the request, checks the status
 * and deserializes the reply. Most operations return only the deserialized body, but
 * AssignSubTaskWithHttpMessagesAsync returns the whole response.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Rest;
using Microsoft.Rest.Serialization;
using Newtonsoft.Json;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Common;

namespace ZennoVex.Services.Api
{
    /// <summary>
    /// The generated REST client of the ZennoVex API. BaseUri points at the api root
    /// (https://domain/api), so the operation paths below are relative to it.
    /// </summary>
    public class ZennoVexApi : ServiceClient<ZennoVexApi>
    {
        /// <summary>
        /// Every request URL is built from this at send time, so a new value applies to later calls
        /// only.
        /// </summary>
        public Uri BaseUri { get; set; }

        public JsonSerializerSettings SerializationSettings { get; private set; }

        public JsonSerializerSettings DeserializationSettings { get; private set; }

        public DistributedTasks DistributedTasks { get; private set; }

        public PreDistributedTasks PreDistributedTasks { get; private set; }

        public QuickTasks QuickTasks { get; private set; }

        public StoreVisits StoreVisits { get; private set; }

        /// <summary>
        /// Each operation group only stores this instance and reads BaseUri and the settings when a
        /// call is made, so creating the groups before the settings are assigned does not matter.
        /// </summary>
        public ZennoVexApi()
        {
            DistributedTasks = new DistributedTasks(this);
            PreDistributedTasks = new PreDistributedTasks(this);
            QuickTasks = new QuickTasks(this);
            StoreVisits = new StoreVisits(this);
            BaseUri = new Uri("http://localhost/api");
            // Outgoing bodies are indented ISO-8601 JSON with dates converted to UTC. Null
            // properties are left out, so an unset optional field is absent rather than sent as
            // null.
            SerializationSettings = new JsonSerializerSettings
            {
                Formatting = Formatting.Indented,
                DateFormatHandling = DateFormatHandling.IsoDateFormat,
                DateTimeZoneHandling = DateTimeZoneHandling.Utc,
                NullValueHandling = NullValueHandling.Ignore,
                ReferenceLoopHandling = ReferenceLoopHandling.Serialize
            };
            // Incoming dates are read as ISO and converted to UTC. Formatting is not set because
            // it only affects writing.
            DeserializationSettings = new JsonSerializerSettings
            {
                DateFormatHandling = DateFormatHandling.IsoDateFormat,
                DateTimeZoneHandling = DateTimeZoneHandling.Utc,
                NullValueHandling = NullValueHandling.Ignore,
                ReferenceLoopHandling = ReferenceLoopHandling.Serialize
            };
        }

        /// <summary>
        /// Sends one operation: the path is resolved against BaseUri, the body goes as JSON, and a
        /// status outside 2xx throws HttpOperationException carrying the request and response.
        /// </summary>
        internal async Task<HttpOperationResponse<T>> SendWithHttpMessagesAsync<T>(HttpMethod method, string path, object body,
            Dictionary<string, List<string>> customHeaders, CancellationToken cancellationToken)
        {
            var baseUrl = BaseUri.AbsoluteUri;
            // The base is made to end in a slash before the path is resolved against it. Without
            // the slash, a base ending in /api and the path storevisits resolve to /storevisits;
            // with it they resolve to /api/storevisits. Paths must not start with a slash, or they
            // resolve from the host root.
            var url = new Uri(new Uri(baseUrl + (baseUrl.EndsWith("/") ? "" : "/")), path).ToString();

            var httpRequest = new HttpRequestMessage(method, url);
            if (customHeaders != null)
            {
                foreach (var header in customHeaders)
                {
                    // Removing the header first means each custom header replaces any existing
                    // header of that name, and all its listed values are added without format
                    // checks.
                    httpRequest.Headers.Remove(header.Key);
                    httpRequest.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }

            string requestContent = null;
            // With a null body no content is attached and requestContent stays null, so GET calls
            // send no content.
            if (body != null)
            {
                requestContent = SafeJsonConvert.SerializeObject(body, SerializationSettings);
                httpRequest.Content = new StringContent(requestContent, Encoding.UTF8, "application/json");
            }

            // Cancellation is checked before sending and again after the reply arrives, so a token
            // cancelled while the request is in flight stops the call before the body is read.
            cancellationToken.ThrowIfCancellationRequested();
            var httpResponse = await HttpClient.SendAsync(httpRequest, cancellationToken).ConfigureAwait(false);
            cancellationToken.ThrowIfCancellationRequested();

            // The reply text is read before the status check, so a failure can carry the server's
            // error text.
            var responseContent = httpResponse.Content == null
                ? null
                : await httpResponse.Content.ReadAsStringAsync().ConfigureAwait(false);

            // For a non-2xx status, the exception holds wrappers built from the request, the
            // response and the content strings read above, and both messages are disposed before
            // the throw.
            if (!httpResponse.IsSuccessStatusCode)
            {
                var ex = new HttpOperationException($"Operation returned an invalid status code '{httpResponse.StatusCode}'")
                {
                    Request = new HttpRequestMessageWrapper(httpRequest, requestContent),
                    Response = new HttpResponseMessageWrapper(httpResponse, responseContent)
                };
                httpRequest.Dispose();
                httpResponse.Dispose();
                throw ex;
            }

            // On success nothing is disposed here; the request and response pass to the caller
            // inside the result.
            var result = new HttpOperationResponse<T>
            {
                Request = httpRequest,
                Response = httpResponse
            };
            // An empty or missing reply leaves Body unset, so callers that return response.Body
            // get the default value on a 2xx with no content.
            if (!string.IsNullOrEmpty(responseContent))
            {
                try
                {
                    result.Body = SafeJsonConvert.DeserializeObject<T>(responseContent, DeserializationSettings);
                }
                catch (JsonException ex)
                {
                    // Only JsonException is caught. Both messages are disposed, and the raw reply
                    // text goes into the SerializationException.
                    httpRequest.Dispose();
                    httpResponse.Dispose();
                    throw new SerializationException("Unable to deserialize the response.", responseContent, ex);
                }
            }

            return result;
        }
    }

    public class DistributedTasks
    {
        public ZennoVexApi Client { get; private set; }

        public DistributedTasks(ZennoVexApi client)
        {
            Client = client;
        }

        /// <summary>
        /// A PUT whose reply, if any, is parsed as a plain object; the whole response is returned
        /// rather than its body.
        /// </summary>
        public async Task<HttpOperationResponse> AssignSubTaskWithHttpMessagesAsync(string id, TaskCommentDto body = default,
            Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default)
        {
            // Uri.EscapeDataString throws ArgumentNullException for a null id, so no request is
            // sent in that case.
            return await Client.SendWithHttpMessagesAsync<object>(HttpMethod.Put,
                $"distributedtasks/{Uri.EscapeDataString(id)}/assignsubtask", body, customHeaders, cancellationToken).ConfigureAwait(false);
        }

        public async Task<ZennoVexApiInfrastructureCodeApiResponseSystemCollectionsGenericIEnumerableZennoVexApiModelsCommonUserModel> GetUsersAsync(string id,
            string search = default, CancellationToken cancellationToken = default)
        {
            // A null search is sent as an empty search= value, not left out.
            var response = await Client.SendWithHttpMessagesAsync<ZennoVexApiInfrastructureCodeApiResponseSystemCollectionsGenericIEnumerableZennoVexApiModelsCommonUserModel>(
                HttpMethod.Get, $"distributedtasks/{Uri.EscapeDataString(id)}/users?search={Uri.EscapeDataString(search ?? "")}",
                null, null, cancellationToken).ConfigureAwait(false);
            return response.Body;
        }

        public async Task<ZennoVexApiInfrastructureCodeApiResponseSystemCollectionsGenericIEnumerableZennoVexApiModelsCommonUserModel> GetsubTaskUsersAsync(string id,
            string subId, string search = default, CancellationToken cancellationToken = default)
        {
            var response = await Client.SendWithHttpMessagesAsync<ZennoVexApiInfrastructureCodeApiResponseSystemCollectionsGenericIEnumerableZennoVexApiModelsCommonUserModel>(
                HttpMethod.Get, $"distributedtasks/{Uri.EscapeDataString(id)}/subtasks/{Uri.EscapeDataString(subId)}/users?search={Uri.EscapeDataString(search ?? "")}",
                null, null, cancellationToken).ConfigureAwait(false);
            return response.Body;
        }

        public async Task<ZennoVexApiInfrastructureCodeApiResponseSystemCollectionsGenericIEnumerableZennoVexApiModelsTasksTaskHistoryModel> GetCommentsAsync(string id,
            CancellationToken cancellationToken = default)
        {
            var response = await Client.SendWithHttpMessagesAsync<ZennoVexApiInfrastructureCodeApiResponseSystemCollectionsGenericIEnumerableZennoVexApiModelsTasksTaskHistoryModel>(
                HttpMethod.Get, $"distributedtasks/{Uri.EscapeDataString(id)}/comments", null, null, cancellationToken).ConfigureAwait(false);
            return response.Body;
        }
    }

    public class PreDistributedTasks
    {
        public ZennoVexApi Client { get; private set; }

        public PreDistributedTasks(ZennoVexApi client)
        {
            Client = client;
        }

        public async Task<ZennoVexApiInfrastructureCodeApiResponseSystemCollectionsGenericIEnumerableZennoVexApiModelsCommonUserModel> GetTaskOwnersAsync(int? offSet = default,
            int? limit = default, string filter = default, CancellationToken cancellationToken = default)
        {
            // Nullable ints are interpolated directly, so null gives an empty parameter. For
            // example, offSet 20 and limit null give skip=20&take=.
            var response = await Client.SendWithHttpMessagesAsync<ZennoVexApiInfrastructureCodeApiResponseSystemCollectionsGenericIEnumerableZennoVexApiModelsCommonUserModel>(
                HttpMethod.Get, $"predistributedtasks/taskowners?skip={offSet}&take={limit}&filter={Uri.EscapeDataString(filter ?? "")}",
                null, null, cancellationToken).ConfigureAwait(false);
            return response.Body;
        }
    }

    public class QuickTasks
    {
        public ZennoVexApi Client { get; private set; }

        public QuickTasks(ZennoVexApi client)
        {
            Client = client;
        }

        public async Task<ZennoVexApiInfrastructureCodeApiResponseSystemObject> ExecuteBulkActionAsync(string action, TasksBulkActionModel body = default,
            CancellationToken cancellationToken = default)
        {
            // The path is under teamtasks; action is escaped as one path segment.
            var response = await Client.SendWithHttpMessagesAsync<ZennoVexApiInfrastructureCodeApiResponseSystemObject>(
                HttpMethod.Post, $"teamtasks/bulkaction/{Uri.EscapeDataString(action)}", body, null, cancellationToken).ConfigureAwait(false);
            return response.Body;
        }

        public async Task<ZennoVexApiInfrastructureCodeApiResponseSystemCollectionsGenericIEnumerableZennoVexApiModelsTasksTaskHistoryModel> GetCommentsAsync(string id,
            CancellationToken cancellationToken = default)
        {
            var response = await Client.SendWithHttpMessagesAsync<ZennoVexApiInfrastructureCodeApiResponseSystemCollectionsGenericIEnumerableZennoVexApiModelsTasksTaskHistoryModel>(
                HttpMethod.Get, $"teamtasks/{Uri.EscapeDataString(id)}/comments", null, null, cancellationToken).ConfigureAwait(false);
            return response.Body;
        }
    }

    public class StoreVisits
    {
        public ZennoVexApi Client { get; private set; }

        public StoreVisits(ZennoVexApi client)
        {
            Client = client;
        }

        public async Task<ZennoVexApiInfrastructureCodeApiResponseZennoVexApiModelsCommonBoolResponseWithIdModel> AddAsync(ZennoVexApiModelsStoreVisitsStoreVisitModel body = default,
            CancellationToken cancellationToken = default)
        {
            // With a null body SendWithHttpMessagesAsync attaches no content, so the POST goes out
            // empty.
            var response = await Client.SendWithHttpMessagesAsync<ZennoVexApiInfrastructureCodeApiResponseZennoVexApiModelsCommonBoolResponseWithIdModel>(
                HttpMethod.Post, "storevisits", body, null, cancellationToken).ConfigureAwait(false);
            return response.Body;
        }

        public async Task<ZennoVexApiInfrastructureCodeApiResponseSystemCollectionsGenericIEnumerableZennoVexApiModelsCommonUserModel> LoadReceiversAsync(long id,
            CancellationToken cancellationToken = default)
        {
            // id is a long, so it is inserted without escaping; for example, 42 gives
            // storevisits/receivers/42.
            var response = await Client.SendWithHttpMessagesAsync<ZennoVexApiInfrastructureCodeApiResponseSystemCollectionsGenericIEnumerableZennoVexApiModelsCommonUserModel>(
                HttpMethod.Get, $"storevisits/receivers/{id}", null, null, cancellationToken).ConfigureAwait(false);
            return response.Body;
        }
    }
}
