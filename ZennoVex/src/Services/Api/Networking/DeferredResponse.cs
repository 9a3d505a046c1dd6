/*
 * Bundles a deferred action with the HTTP request sent for it and the response received for it.
 * All three are fixed at construction because the property setters are private.
 */
using System.Net.Http;
using ZennoVex.Services.App.Models.DeferredActions;

namespace ZennoVex.Services.Api.Networking
{
    public class DeferredResponse
    {
        public DeferredResponse(BaseDeferredAction deferredAction, HttpRequestMessage httpRequest,
            HttpResponseMessage httpResponse)
        {
            DeferredAction = deferredAction;
            HttpRequest = httpRequest;
            HttpResponse = httpResponse;
        }

        public BaseDeferredAction DeferredAction { get; private set; }
        public HttpRequestMessage HttpRequest { get; private set; }
        public HttpResponseMessage HttpResponse { get; private set; }
    }
}
