/*
 * Request message that is cancelable only for GET, HEAD and OPTIONS, the methods that do not
 * change server state. The flag can be reassigned after construction.
 */
using System.Net.Http;

namespace ZennoVex.Services.Api.Core
{
    public class ZennoVexHttpRequestMessage : HttpRequestMessage
    {
        public bool Cancelable { get; set; }

        public ZennoVexHttpRequestMessage(HttpMethod method, string requestUrl) : base(method, requestUrl)
        {
            Cancelable = method == HttpMethod.Get || method == HttpMethod.Head || method == HttpMethod.Options;
        }
    }
}
