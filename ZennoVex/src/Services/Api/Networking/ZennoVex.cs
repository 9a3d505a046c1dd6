using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using ZennoVex.Services.Api.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Web;
using ZennoVex.Services.Api.Networking;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Common;

namespace ZennoVex.Services.Api.Networking
{
    #region  models
    /// <summary>
    /// class is used to deserialize response with its size.
    /// </summary>
    public class DeserializedResponse<T>
    {
        /// <summary>
        /// Size is carried alongside the deserialized data, so callers can report the payload size
        /// without keeping the raw response.
        /// </summary>
        public long Size;
        public T Data;
    }
    #endregion
}
namespace ZennoVex.Services.Api.Networking
{
    using System.Net.Http;
    using System;
    using System.Collections.Generic;
    using System.Net.Http.Headers;
    using System.Text;
    using System.Threading;
    using System.Net;
    using System.Web;
    using ZennoVex.Services.Api.Core;
    using Newtonsoft.Json;
    using ZennoVex.Services.Api.Extensions;
    using Splat;

    public static class RestWebServiceExtensions
    {
        /// <summary>
        /// These header names are part of the wire contract with the server. They must match what
        /// the server reads, character for character.
        /// </summary>
        public const string HeaderKeyRequestId = "PE-Request-Id";
        public const string HeaderKeyRequestDate = "PE-Request-Date";
        public const string HeaderKeyExpirationDate = "PE-Expiration-Date";
        public const string JsonContentType = "application/json";

        static string BaseUrl
        {
            get
            {
                // The service is looked up on every access, so a changed BaseUrl applies from the
                // next request onward. Splat returns null for an unregistered service, and this
                // line then throws NullReferenceException.
                return Locator.Current.GetService<IRestWebService>().BaseUrl;
            }
        }

        #region Request

        #region Escaping Params
        #region GET

        /// <summary>
        /// Creates HTTP GET request with url path params.
        /// Use string.Format compatible arguments. {} {0} {1}.
        /// Escapes string parameters to be URL-friendly.
        /// =================================================
        ///   -------------Used for APIS----------------
        /// </summary>
        /// <param name="url">String.Format-style URL</param>
        /// <param name="urlPathParams">Path params to be injected in URL</param>
        public static ZennoVexHttpRequestMessage CreateGetRequestWithUrlPathParams(this string url, params object[] urlPathParams)
        {
            // The null binds to requestMetaInfo and the array is passed as the params argument.
            // The result is a request with only the User-Agent header and no timeout override.
            return url.CreateGetRequestWithUrlPathParams(null, urlPathParams);
        }

        /// <summary>
        /// Creates HTTP GET request with url path params.
        /// Use string.Format compatible arguments. {} {0} {1}.
        /// Escapes string parameters to be URL-friendly.
        /// =================================================
        ///   -------------Used for APIS----------------
        /// </summary>
        /// <param name="url">String.Format-style URL</param>
        /// <param name="urlPathParams">Path params to be injected in URL</param>
        public static ZennoVexHttpRequestMessage CreateGetRequestWithUrlPathParams(this string url, RequestMetaInfo requestMetaInfo = null, params object[] urlPathParams)
        {
            // Escape string params.
            for (var i = 0; i < urlPathParams?.Length; ++i)
            {
                if (urlPathParams[i] is string stringParam)
                {
                    // Uri.EscapeDataString is used for path segments because it escapes '/', '?'
                    // and '#' and writes a space as %20. For example, "a b/c" becomes "a%20b%2Fc",
                    // so a value can never split into extra path segments or start a query string.
                    urlPathParams[i] = Uri.EscapeDataString(stringParam);
                }
            }

            // The format string must have a placeholder for every argument index it uses, or
            // string.Format throws FormatException. Literal braces in the URL must be doubled as
            // {{ and }}.
            url = string.Format(url, urlPathParams);
            return CreateGetRequest(url, requestMetaInfo);
        }

        /// <summary>
        /// Creates HTTP GET request with query params.
        /// Use string.Format compatible arguments. {} {0} {1}.
        /// Escapes string parameters to be URL-friendly.
        /// </summary>
        /// <param name="url">String.Format-style URL</param>
        /// <param name="queryParams">Query params to be injected in URL</param>
        public static ZennoVexHttpRequestMessage CreateGetRequest(this string url, params object[] queryParams)
        {
            // The null binds to requestMetaInfo. Without it, the first query value would be taken
            // as meta info whenever it was a RequestMetaInfo.
            return url.CreateGetRequest(null, queryParams);
        }
        /// <summary>
        /// Creates HTTP GET request with query params.
        /// Use string.Format compatible arguments. {} {0} {1}.
        /// Escapes string parameters to be URL-friendly.
        /// </summary>
        /// <param name="url">String.Format-style URL</param>
        /// <param name="queryParams">Query params to be injected in URL</param>
        public static ZennoVexHttpRequestMessage CreateGetRequest(this string url, RequestMetaInfo requestMetaInfo = null, params object[] queryParams)
        {
            // Escape string params.
            for (var i = 0; i < queryParams?.Length; ++i)
            {
                if (queryParams[i] is string stringParam)
                {
                    // HttpUtility.UrlEncode is meant for query values: a space becomes '+' and '&'
                    // or '=' are escaped. For example, "a b&c" becomes "a+b%26c", so a value
                    // cannot add a query parameter of its own. The params array is rewritten in
                    // place, so an array the caller passes in directly comes back holding the
                    // escaped strings.
                    queryParams[i] = HttpUtility.UrlEncode(stringParam);
                }
            }

            // Only strings are escaped. Numbers, dates and other objects are formatted by
            // string.Format with the current culture, so a double 1.5 can come out as "1,5". Pass
            // such values as already formatted strings when the server expects a fixed format.
            url = string.Format(url, queryParams);
            // This picks the two-argument CreateGetRequest overload rather than the params
            // overload. A non-params method that matches exactly wins overload resolution, so the
            // call does not recurse.
            return CreateGetRequest(url, requestMetaInfo);
        }

        #endregion
        #region PUT

        /// <summary>
        /// Creates HTTP PUT request with query params.
        /// Use string.Format compatible arguments. {} {0} {1}.
        /// Escapes string parameters to be URL-friendly.
        /// </summary>
        /// <param name="url">String.Format-style URL</param>
        /// <param name="queryParams">Query params to be injected in URL</param>
        public static ZennoVexHttpRequestMessage CreatePutRequest(this string url, params object[] queryParams)
        {
            return url.CreatePutRequest(null, queryParams);
        }

        /// <summary>
        /// Creates HTTP PUT request with query params.
        /// Use string.Format compatible arguments. {} {0} {1}.
        /// Escapes string parameters to be URL-friendly.
        /// </summary>
        /// <param name="url">String.Format-style URL</param>
        /// <param name="queryParams">Query params to be injected in URL</param>
        public static ZennoVexHttpRequestMessage CreatePutRequest(this string url, RequestMetaInfo requestMetaInfo = null, params object[] queryParams)
        {
            // Escape string params.
            for (var i = 0; i < queryParams?.Length; ++i)
            {
                if (queryParams[i] is string stringParam)
                {
                    queryParams[i] = HttpUtility.UrlEncode(stringParam);
                }
            }

            url = string.Format(url, queryParams);
            return CreatePutRequest(url, requestMetaInfo);
        }
        #endregion
        #region POST

        /// <summary>
        /// Creates HTTP POST request with query params.
        /// Use string.Format compatible arguments. {} {0} {1}.
        /// Escapes string parameters to be URL-friendly.
        /// </summary>
        /// <param name="url">String.Format-style URL</param>
        /// <param name="queryParams">Query params to be injected in URL</param>
        public static ZennoVexHttpRequestMessage CreatePostRequest(this string url, params object[] queryParams)
        {
            return url.CreatePostRequest(null, queryParams);
        }

        /// <summary>
        /// Creates HTTP POST request with query params.
        /// Use string.Format compatible arguments. {} {0} {1}.
        /// Escapes string parameters to be URL-friendly.
        /// </summary>
        /// <param name="url">String.Format-style URL</param>
        /// <param name="queryParams">Query params to be injected in URL</param>
        public static ZennoVexHttpRequestMessage CreatePostRequest(this string url, RequestMetaInfo requestMetaInfo = null, params object[] queryParams)
        {
            // Escape string params.
            for (var i = 0; i < queryParams?.Length; ++i)
            {
                if (queryParams[i] is string stringParam)
                {
                    queryParams[i] = HttpUtility.UrlEncode(stringParam);
                }
            }

            url = string.Format(url, queryParams);
            return CreatePostRequest(url, requestMetaInfo);
        }
        #endregion
        #region DELETE

        /// <summary>
        /// Creates HTTP DELETE request with query params.
        /// Use string.Format compatible arguments. {} {0} {1}.
        /// Escapes string parameters to be URL-friendly.
        /// </summary>
        /// <param name="url">String.Format-style URL</param>
        /// <param name="queryParams">Query params to be injected in URL</param>
        public static ZennoVexHttpRequestMessage CreateDeleteRequest(this string url, params object[] queryParams)
        {
            return url.CreateDeleteRequest(null, queryParams);
        }

        /// <summary>
        /// Creates HTTP DELETE request with query params.
        /// Use string.Format compatible arguments. {} {0} {1}.
        /// Escapes string parameters to be URL-friendly.
        /// </summary>
        /// <param name="url">String.Format-style URL</param>
        /// <param name="queryParams">Query params to be injected in URL</param>
        public static ZennoVexHttpRequestMessage CreateDeleteRequest(this string url, RequestMetaInfo requestMetaInfo = null, params object[] queryParams)
        {
            // Escape string params.
            for (var i = 0; i < queryParams?.Length; ++i)
            {
                if (queryParams[i] is string stringParam)
                {
                    var val = HttpUtility.UrlEncode(stringParam);
                    queryParams[i] = val;
                }
            }

            url = string.Format(url, queryParams);
            return CreateDeleteRequest(url, requestMetaInfo);
        }
        #endregion
        #endregion
        #region Creation

        /// <summary>
        /// Creates HTTP GET request with the request meta info.
        /// </summary>
        /// <param name="url">URL relative to base url</param>
        /// <param name="requestMetaInfo">Request meta info</param>
        public static ZennoVexHttpRequestMessage CreateGetRequest(this string url, RequestMetaInfo requestMetaInfo = null)
        {
            return url.CreateRequest(HttpMethod.Get).AddMetaInfo(requestMetaInfo);
        }

        /// <summary>
        /// Creates HTTP PUT request with the request meta info and an empty JSON body.
        /// </summary>
        /// <param name="url">URL relative to base url</param>
        /// <param name="requestMetaInfo">Request meta info</param>
        public static ZennoVexHttpRequestMessage CreatePutRequest(this string url, RequestMetaInfo requestMetaInfo = null)
        {
            // The empty object always serializes to "{}", so every PUT made here carries a JSON
            // body with a Content-Type of application/json, even when the URL holds all the data.
            return url.CreateRequest(HttpMethod.Put).AddMetaInfo(requestMetaInfo).AddBody(new object());
        }

        /// <summary>
        /// Creates HTTP POST request with the request meta info and an empty JSON body.
        /// </summary>
        /// <param name="url">URL relative to base url</param>
        /// <param name="requestMetaInfo">Request meta info</param>
        public static ZennoVexHttpRequestMessage CreatePostRequest(this string url, RequestMetaInfo requestMetaInfo = null)
        {
            // The same rule as PUT applies: a POST made here always has a "{}" JSON body unless
            // AddBody is called again to replace the content.
            return url.CreateRequest(HttpMethod.Post).AddMetaInfo(requestMetaInfo).AddBody(new object());
        }

        /// <summary>
        /// Creates HTTP DELETE request with the request meta info.
        /// </summary>
        /// <param name="url">URL relative to base url</param>
        /// <param name="requestMetaInfo">Request meta info</param>
        public static ZennoVexHttpRequestMessage CreateDeleteRequest(this string url, RequestMetaInfo requestMetaInfo = null)
        {
            return url.CreateRequest(HttpMethod.Delete).AddMetaInfo(requestMetaInfo);
        }

        /// <summary>
        /// Create HttpRequestMessage
        /// </summary>
        /// <param name="url">URL relative to base url</param>
        /// <param name="method">HTTP method</param>
        public static ZennoVexHttpRequestMessage CreateRequest(this string url, HttpMethod method)
        {
            var fixedBaseUrl = BaseUrl + (BaseUrl.EndsWith("/") ? "" : "/");
            var baseUri = new Uri(fixedBaseUrl);
            // A relative url starting with '/' resolves from the host root and drops the base
            // path. An absolute url replaces the base entirely.
            var uri = new Uri(baseUri, url);
            var absoluteUri = uri.AbsoluteUri;
            return new ZennoVexHttpRequestMessage(method, absoluteUri);
        }

        /// <summary>
        /// Adds the request meta info to the request's headers
        /// </summary>
        /// <returns>The request.</returns>
        /// <param name="request">Request.</param>
        public static ZennoVexHttpRequestMessage AddMetaInfo(this ZennoVexHttpRequestMessage request, RequestMetaInfo requestMetaInfo)
        {
            // make sure to add the shared user agent string
            request.Headers.Add("User-Agent", new List<string> { UserAgentRequestExtension.GetRequestValue() });

            if (requestMetaInfo != null)
            {
                request.Headers.Add(HeaderKeyRequestId, new List<string> { requestMetaInfo.RequestId });
                // The "o" round-trip format keeps fractional seconds and the offset or UTC marker,
                // so the server can compare the request and expiration dates exactly.
                request.Headers.Add(HeaderKeyRequestDate, new List<string> { requestMetaInfo.RequestDate.ToString("o") });
                request.Headers.Add(HeaderKeyExpirationDate, new List<string> { requestMetaInfo.ExpirationDate.ToString("o") });

                // The timeout is changed only when meta info is given. Otherwise the request keeps
                // whatever default ZennoVexHttpRequestMessage has.
                request.SetTimeout(requestMetaInfo.Timeout);
            }

            return request;
        }

        /// <summary>
        /// This returns the same request so the call can be chained after the Create methods.
        /// </summary>
        public static ZennoVexHttpRequestMessage SetCancelable(this ZennoVexHttpRequestMessage request, bool cancelable)
        {
            request.Cancelable = cancelable;
            return request;
        }

        /// <summary>
        /// Adds body to request.
        /// If content is form-url-encoded, just sets it.
        /// Otherwise serializes content to JSON and sets as string.
        /// </summary>
        /// <param name="request">Request.</param>
        /// <param name="content">Content.</param>
        public static ZennoVexHttpRequestMessage AddBody(this ZennoVexHttpRequestMessage request, object content)
        {
            // A null content leaves any existing body unchanged, and it does not clear it.
            if (content != null)
            {
                //Multipart Form Data Content
                if (content is MultipartFormDataContent mpContent)
                {
                    request.Content = mpContent;
                }
                else
                {
                    //Progress File Content
                    if (content is ProgressStreamContent fileContent)
                    {
                        request.Content = fileContent;
                    }
                    else
                    {
                        // Form Url Encoded
                        if (content is FormUrlEncodedContent formUrlEncodedContent)
                        {
                            request.Content = formUrlEncodedContent;
                        }
                        else
                        {
                            // Try parse to JSON
                            var jsonStr = JsonConvert.SerializeObject(content);

                            // An empty "{}" body is not logged. Any other JSON body is written to
                            // the console in full, together with the request URI.
                            if (!string.IsNullOrWhiteSpace(jsonStr) && !jsonStr.Equals("{}"))
                            {
                                Console.WriteLine($"RestWebService.AddBody: {request.RequestUri}\n{jsonStr}");
                            }

                            // The body is sent as UTF-8 with a Content-Type of application/json,
                            // using Newtonsoft's default serializer settings. Property names
                            // follow the JsonProperty attributes on each model.
                            request.Content = new StringContent(jsonStr, Encoding.UTF8, JsonContentType);
                        }
                    }
                }
            }

            return request;
        }
        #endregion
        #endregion
    }
}
namespace ZennoVex.Services.Api.Models
{
    /// <summary>
    /// This wrapper reads the "result" and "error" keys, whereas BaseResponseDto reads "data" and
    /// "additional". Pick the wrapper that matches the endpoint, or Data deserializes as default.
    /// </summary>
    public class BaseSelnerioResponseDto<T>
    {
        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>The data.</value>
        [JsonProperty(PropertyName = "result")]
        public T Data { get; set; }

        /// <summary>
        /// Gets or sets the additional.
        /// Depends on version
        /// </summary>
        /// <value>The additional.</value>
        [JsonProperty(PropertyName = "error")]
        public object Additional { get; set; }
    }
}
namespace ZennoVex.Services.Api.Models
{
    /// <summary>
    /// Additional is typed as object, so Newtonsoft fills it with a JToken whose shape depends on
    /// the response.
    /// </summary>
    public class BaseResponseDto<T>
    {
        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>The data.</value>
        [JsonProperty(PropertyName = "data")]
        public T Data { get; set; }

        /// <summary>
        /// Gets or sets the additional.
        /// Depends on version
        /// </summary>
        /// <value>The additional.</value>
        [JsonProperty(PropertyName = "additional")]
        public object Additional { get; set; }
    }
}
namespace ZennoVex.Services.Api.Models
{
    /// <summary>
    /// Long response.
    /// </summary>
    public class LongResponse : BaseResponseDto<long?> { }
}
namespace ZennoVex.Services.Api.Models
{
    /// <summary>
    /// requested data with current state
    /// </summary>
    public class ResponseData<T>
    {
        /// <summary>
        /// get or sets the response object
        /// </summary>
        public T ResponseObject;

        /// <summary>
        /// response status code
        /// </summary>
        public HttpStatusCode StatusCode { get; set; }

        public bool IsSuccessStatusCode
        {
            get
            {
                // Only 200, 201 and 202 count as success. Any other code is treated as a failure,
                // including 204 No Content and other 2xx codes.
                return StatusCode == HttpStatusCode.OK ||
                       StatusCode == HttpStatusCode.Created ||
                       StatusCode == HttpStatusCode.Accepted;
            }
        }

        /// <summary>
        /// get or sets the message once is failed
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// request size in KB
        /// </summary>
        public long RequestSize { get; set; }

        /// <summary>
        /// response size in KB
        /// </summary>
        public long ResponseSize { get; set; }

        /// <summary>
        /// response duration
        /// </summary>
        public double DurationSec { get; set; }

        /// <summary>
        /// This defaults to true, so a response stays acceptable unless some code explicitly marks
        /// it otherwise.
        /// </summary>
        public bool IsConnectionPerformanceAcceptable { get; set; } = true;
    }

    public class ResponseMetaData<T>
	{
        /// <summary>
        /// IsSuccess reads ApiStateData on every access. It relies on ApiStateData staying
        /// non-null, which the initializer below guarantees until something assigns null.
        /// </summary>
        public bool IsSuccess { get => ApiStateData.Success; }
		public T Response { get; set; }
		/// <summary>
		/// A default ApiState is created so that IsSuccess can be read before any state is
		/// assigned.
		/// </summary>
		public ApiState ApiStateData { get; set; } = new ApiState ();
    }
}
namespace ZennoVex.Services.Api.Models
{
    /// <summary>
    /// String response
    /// </summary>
    public class StringResponse : BaseResponseDto<string> { }
}
namespace ZennoVex.Services.Api.Models
{
    /// <summary>
    /// The string fields default to empty, so a token response that lacks one of the keys leaves it
    /// as "" rather than null. ExpiresIn is 0 when the key is missing.
    /// </summary>
    public class TokenDto
    {
        [JsonProperty(PropertyName = "expires_in")]
        public int ExpiresIn { get; set; }

        [JsonProperty(PropertyName = "access_token")]
        public string AccessToken { get; set; } = string.Empty;

        [JsonProperty(PropertyName = "token_type")]
        public string TokenType { get; set; } = string.Empty;

        [JsonProperty(PropertyName = "refresh_token")]
        public string RefreshToken { get; set; } = string.Empty;
    }
}
namespace ZennoVex.Services.Api.Models
{
    public class ApiResponseIEnumerableLevelDto
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ApiResponseIEnumerableLevelDto" /> class.
        /// </summary>
        public ApiResponseIEnumerableLevelDto()
        { }
        /// <summary>
        /// Initializes a new instance of the <see cref="ApiResponseIEnumerableLevelDto" /> class.
        /// </summary>
        /// <param name="data">data.</param>
        public ApiResponseIEnumerableLevelDto(System.Collections.Generic.IList<LevelDto> data = default, object additional = default)
        {
            Data = data;
            Additional = additional;
        }
        
        /// <summary>
        /// Gets or Sets Data
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "data")]
        public System.Collections.Generic.IList<LevelDto> Data { get; set; }
        
        /// <summary>
        /// Gets or Sets Additional
        /// </summary>
        [JsonProperty(PropertyName = "additional")]
        public object Additional { get; set; }
    }
}
namespace ZennoVex.Services.Api.Models
{ 
    /// <summary>
    /// Data is typed as object, so a nested JSON value deserializes as a JToken and not as a model
    /// type.
    /// </summary>
    public class ApiResponseObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ApiResponseObject" /> class.
        /// </summary>
        public ApiResponseObject()
        { }
        /// <summary>
        /// Initializes a new instance of the <see cref="ApiResponseObject" /> class.
        /// </summary>
        /// <param name="data">data.</param>
        public ApiResponseObject(object data = default, object additional = default)
        {
            Data = data;
            Additional = additional;
        }
        
        /// <summary>
        /// Gets or Sets Data
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "data")]
        public object Data { get; set; }
        
        /// <summary>
        /// Gets or Sets Additional
        /// </summary>
        [JsonProperty(PropertyName = "additional")]
        public object Additional { get; set; }
    }
}
namespace ZennoVex.Services.Api.Models
{ 
    public class ArticleCommentModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ArticleCommentModel" /> class.
        /// </summary>
        public ArticleCommentModel()
        { }
        /// <summary>
        /// Initializes a new instance of the <see cref="ArticleCommentModel" /> class.
        /// </summary>
        /// <param name="user">user.</param>
        /// <param name="createdAt">createdAt.</param>
        /// <param name="attachments">attachments.</param>
        /// <param name="text">text.</param>
        public ArticleCommentModel(ZennoVexApiModelsCommonUserModel user = default, System.DateTime? createdAt = default, System.Collections.Generic.IList<ZennoVexApiModelsAttachmentModel> attachments = default, string text = default)
        {
            // The constructor parameter user sets Creator, and text sets DistributedTaskComment.
            // These still serialize under the JSON names "user" and "text".
            Creator = user;
            CreatedAt = createdAt;
            Attachments = attachments;
            DistributedTaskComment = text;
        }
        
        /// <summary>
        /// Gets or Sets User
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "user")]
        public ZennoVexApiModelsCommonUserModel Creator { get; set; }
        
        /// <summary>
        /// Gets or Sets CreatedAt
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "createdAt")]
        public System.DateTime? CreatedAt { get; set; }
        
        /// <summary>
        /// Gets or Sets Attachments
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "attachments")]
        public System.Collections.Generic.IList<ZennoVexApiModelsAttachmentModel> Attachments { get; set; }
        
        /// <summary>
        /// Gets or Sets Text
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "text")]
        public string DistributedTaskComment { get; set; }
    }
}
namespace ZennoVex.Services.Api.Models
{ 
    public class ArticleModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ArticleModel" /> class.
        /// </summary>
        public ArticleModel()
        { }
        /// <summary>
        /// Initializes a new instance of the <see cref="ArticleModel" /> class.
        /// </summary>
        /// <param name="id">id.</param>
        /// <param name="title">title.</param>
        /// <param name="summary">summary.</param>
        /// <param name="views">views.</param>
        /// <param name="commentsCount">commentsCount.</param>
        /// <param name="createdAt">createdAt.</param>
        /// <param name="updatedAt">updatedAt.</param>
        /// <param name="knowledgeBaseId">knowledgeBaseId.</param>
        /// <param name="knowledgeBaseName">knowledgeBaseName.</param>
        /// <param name="attachmentsStr">attachmentsStr.</param>
        /// <param name="topicId">topicId.</param>
        /// <param name="allowComments">allowComments.</param>
        /// <param name="featureOnWidget">featureOnWidget.</param>
        /// <param name="sections">sections.</param>
        /// <param name="popularArticles">popularArticles.</param>
        /// <param name="attachments">attachments.</param>
        /// <param name="comments">comments.</param>
        /// <param name="creator">creator.</param>
        /// <param name="expirationDate">expirationDate.</param>
        /// <param name="keywords">keywords.</param>
        /// <param name="internalComments">internalComments.</param>
        /// <param name="kbaseAllowComments">kbaseAllowComments.</param>
        /// <param name="uniqueGuid">uniqueGuid.</param>
        public ArticleModel(long? id = default, string title = default, string summary = default, int? views = default, int? commentsCount = default, System.DateTime? createdAt = default, System.DateTime? updatedAt = default, long? knowledgeBaseId = default, string knowledgeBaseName = default, string attachmentsStr = default, long? topicId = default, bool? allowComments = default, bool? featureOnWidget = default, System.Collections.Generic.IList<ArticleSectionModel> sections = default, System.Collections.Generic.IList<ArticleModel> popularArticles = default, System.Collections.Generic.IList<ZennoVexApiModelsAttachmentModel> attachments = default, System.Collections.Generic.IList<ArticleCommentModel> comments = default, ZennoVexApiModelsCommonUserModel creator = default, System.DateTime? expirationDate = default, string keywords = default, string internalComments = default, bool? kbaseAllowComments = default, string uniqueGuid = default)
        {
            // All the arguments are optional, so any field not passed stays null. Callers must
            // handle null for every property, including the counts and flags.
            Id = id;
            Title = title;
            Summary = summary;
            Views = views;
            CommentsCount = commentsCount;
            CreatedAt = createdAt;
            UpdatedAt = updatedAt;
            KnowledgeBaseId = knowledgeBaseId;
            KnowledgeBaseName = knowledgeBaseName;
            AttachmentsStr = attachmentsStr;
            TopicId = topicId;
            AllowComments = allowComments;
            FeatureOnWidget = featureOnWidget;
            Sections = sections;
            // PopularArticles holds ArticleModel itself, so articles nest recursively. Serializing
            // an object graph that refers back to itself would loop.
            PopularArticles = popularArticles;
            Attachments = attachments;
            Comments = comments;
            Creator = creator;
            ExpirationDate = expirationDate;
            Keywords = keywords;
            InternalComments = internalComments;
            KbaseAllowComments = kbaseAllowComments;
            UniqueGuid = uniqueGuid;
        }
        
        /// <summary>
        /// Gets or Sets Id
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }
        
        /// <summary>
        /// Gets or Sets Title
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "title")]
        public string Title { get; set; }
        
        /// <summary>
        /// Gets or Sets Summary
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "summary")]
        public string Summary { get; set; }
        
        /// <summary>
        /// Gets or Sets Views
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "views")]
        public int? Views { get; set; }
        
        /// <summary>
        /// Gets or Sets CommentsCount
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "commentsCount")]
        public int? CommentsCount { get; set; }
        
        /// <summary>
        /// Gets or Sets CreatedAt
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "createdAt")]
        public System.DateTime? CreatedAt { get; set; }
        
        /// <summary>
        /// Gets or Sets UpdatedAt
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "updatedAt")]
        public System.DateTime? UpdatedAt { get; set; }
        
        /// <summary>
        /// Gets or Sets KnowledgeBaseId
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "knowledgeBaseId")]
        public long? KnowledgeBaseId { get; set; }
        
        /// <summary>
        /// Gets or Sets KnowledgeBaseName
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "knowledgeBaseName")]
        public string KnowledgeBaseName { get; set; }
        
        /// <summary>
        /// Gets or Sets AttachmentsStr
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "attachmentsStr")]
        public string AttachmentsStr { get; set; }
        
        /// <summary>
        /// Gets or Sets TopicId
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "topicId")]
        public long? TopicId { get; set; }
        
        /// <summary>
        /// Gets or Sets AllowComments
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "allowComments")]
        public bool? AllowComments { get; set; }
        
        /// <summary>
        /// Gets or Sets FeatureOnWidget
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "featureOnWidget")]
        public bool? FeatureOnWidget { get; set; }
        
        /// <summary>
        /// Gets or Sets Sections
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "sections")]
        public System.Collections.Generic.IList<ArticleSectionModel> Sections { get; set; }
        
        /// <summary>
        /// Gets or Sets PopularArticles
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "popularArticles")]
        public System.Collections.Generic.IList<ArticleModel> PopularArticles { get; set; }
        
        /// <summary>
        /// Gets or Sets Attachments
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "attachments")]
        public System.Collections.Generic.IList<ZennoVexApiModelsAttachmentModel> Attachments { get; set; }
        
        /// <summary>
        /// Gets or Sets Comments
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "comments")]
        public System.Collections.Generic.IList<ArticleCommentModel> Comments { get; set; }
        
        /// <summary>
        /// Gets or Sets Creator
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "creator")]
        public ZennoVexApiModelsCommonUserModel Creator { get; set; }
        
        /// <summary>
        /// Gets or Sets ExpirationDate
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "expirationDate")]
        public System.DateTime? ExpirationDate { get; set; }
        
        /// <summary>
        /// Gets or Sets Keywords
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "keywords")]
        public string Keywords { get; set; }
        
        /// <summary>
        /// Gets or Sets InternalComments
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "internalComments")]
        public string InternalComments { get; set; }
        
        /// <summary>
        /// Gets or Sets KbaseAllowComments
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "kbaseAllowComments")]
        public bool? KbaseAllowComments { get; set; }
        
        /// <summary>
        /// Gets or Sets UniqueGuid
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "uniqueGuid")]
        public string UniqueGuid { get; set; }
    }
}
namespace ZennoVex.Services.Api.Models
{ 
    public class ArticleSectionModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ArticleSectionModel" /> class.
        /// </summary>
        public ArticleSectionModel()
        { }
        /// <summary>
        /// Initializes a new instance of the <see cref="ArticleSectionModel" /> class.
        /// </summary>
        /// <param name="id">id.</param>
        /// <param name="content">content.</param>
        /// <param name="title">title.</param>
        /// <param name="order">order.</param>
        public ArticleSectionModel(long? id = default, string content = default, string title = default, int? order = default)
        {
            Id = id;
            Content = content;
            Title = title;
            // Order is nullable, so any ordering by it must decide where sections without an order
            // go.
            Order = order;
        }
        
        /// <summary>
        /// Gets or Sets Id
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }
        
        /// <summary>
        /// Gets or Sets Content
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "content")]
        public string Content { get; set; }
        
        /// <summary>
        /// Gets or Sets Title
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "title")]
        public string Title { get; set; }
        
        /// <summary>
        /// Gets or Sets Order
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "order")]
        public int? Order { get; set; }
        
        /// <summary>
        /// Used to know whether to have the title displayed above the content
        /// </summary>
        [JsonIgnore]
        public bool IsTitleVisible { get; set; } 

        /// <summary>
        /// This is the height request of the WebView
        /// </summary>
        [JsonIgnore]
        public double WebHeightRequest { get; set; } 
    }
}
namespace ZennoVex.Services.Api.Models
{ 
    public class DepartmentDto
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DepartmentDto" /> class.
        /// </summary>
        public DepartmentDto()
        { }
        /// <summary>
        /// Initializes a new instance of the <see cref="DepartmentDto" /> class.
        /// </summary>
        /// <param name="id">id.</param>
        /// <param name="name">name.</param>
        /// <param name="isHidden">isHidden.</param>
        /// <param name="isDeleted">isDeleted.</param>
        public DepartmentDto(long? id = default, string name = default, bool? isHidden = default, long? isDeleted = default)
        {
            Id = id;
            Name = name;
            IsHidden = isHidden;
            // IsDeleted is a nullable long and not a bool, so JSON true or false will not
            // deserialize into it; the server must send a number.
            IsDeleted = isDeleted;
        }
        
        /// <summary>
        /// Gets or Sets Id
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }
        
        /// <summary>
        /// Gets or Sets Name
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
        
        /// <summary>
        /// Gets or Sets IsHidden
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "isHidden")]
        public bool? IsHidden { get; set; }
        
        /// <summary>
        /// Gets or Sets IsDeleted
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "isDeleted")]
        public long? IsDeleted { get; set; }
    }
}
namespace ZennoVex.Services.Api.Models
{ 
    public class MicrosoftWin32SafeHandlesSafeFileHandle
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MicrosoftWin32SafeHandlesSafeFileHandle" /> class.
        /// </summary>
        public MicrosoftWin32SafeHandlesSafeFileHandle()
        { }
        /// <summary>
        /// Initializes a new instance of the <see cref="MicrosoftWin32SafeHandlesSafeFileHandle" /> class.
        /// </summary>
        /// <param name="isInvalid">isInvalid.</param>
        /// <param name="isClosed">isClosed.</param>
        public MicrosoftWin32SafeHandlesSafeFileHandle(bool? isInvalid = default, bool? isClosed = default)
        {
            IsInvalid = isInvalid;
            IsClosed = isClosed;
        }
        
        /// <summary>
        /// Gets IsInvalid
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "isInvalid")]
        public bool? IsInvalid { get; private set; }
        
        /// <summary>
        /// Gets IsClosed
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "isClosed")]
        public bool? IsClosed { get; private set; }
    }
}
