/*
 * Contract for a REST client with a settable base URL, a token set by type and value, typed GET,
 * PUT, POST and DELETE calls returning ResponseData<T>, sends of a ZennoVexHttpRequestMessage, and
 * a way to cancel all requests.
 */
using System.Threading;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Core;
using ZennoVex.Services.Api.Models;

namespace ZennoVex.Services.Api.Networking
{
    public interface IRestWebService
    {
        string BaseUrl { get; set; }

        void SetToken(string tokenType, string token);

        /// <summary>
        /// T must be a reference type, the token defaults to none and requestMetaInfo to null, so a
        /// caller may pass only a url.
        /// </summary>
        Task<ResponseData<T>> GetAsync<T>(string url, CancellationToken cancellationToken = default(CancellationToken), RequestMetaInfo requestMetaInfo = null) where T : class;
        Task<ResponseData<T>> PutAsync<T>(string url, object dataContent = null, CancellationToken cancellationToken = default(CancellationToken), RequestMetaInfo requestMetaInfo = null) where T : class;
        Task<ResponseData<T>> PostAsync<T>(string url, object dataContent = null, CancellationToken cancellationToken = default(CancellationToken), RequestMetaInfo requestMetaInfo = null) where T : class;
        Task<ResponseData<T>> DeleteAsync<T>(string url, CancellationToken cancellationToken = default(CancellationToken), RequestMetaInfo requestMetaInfo = null) where T : class;

        Task<ResponseData<T>> SendAsync<T>(ZennoVexHttpRequestMessage request, CancellationToken cancellationToken = default(CancellationToken)) where T : class;
        void CancelAll();

        /// <summary>
        /// Unlike the generic overload, the token here has no default and the result comes back as
        /// a plain string.
        /// </summary>
        Task<string> SendAsync(ZennoVexHttpRequestMessage request, CancellationToken cancellationToken);
    }
}
