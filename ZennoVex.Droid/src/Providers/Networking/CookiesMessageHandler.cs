/*
 * Adds stored cookies to each outgoing request before the native handler sends it. The handler is
 * built around the shared cookie manager instance, so the cookies it reads come from the same
 * manager given to the base handler.
 */
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Webkit;
using ModernHttpClient.Android;
using Square.OkHttp3;

namespace ZennoVex.Droid.Providers.Networking
{
    public class CookiesMessageHandler : NativeMessageHandler
    {
        public CookiesMessageHandler() : 
            base(false, new TLSConfig(), AndroidNativeCookieManager.CurrentInstance, null)
        {
            // Caching is turned off so that each request goes out with freshly built cookies.
            Timeout = ZennoVex.Services.Api.Networking.RestWebService.DefaultTimeout;
            this.DisableCaching = true;
        }


        protected async override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {

            // The request URI is converted to an OkHttp URL so the cookie manager can select the
            // cookies that match it.
            var url = HttpUrl.Get(Java.Net.URI.Create(request.RequestUri.AbsoluteUri));
            var cookieManager = AndroidNativeCookieManager.CurrentInstance;
            var cookies =  cookieManager.LoadForRequest(url);

            var stringBuilder = new StringBuilder();
            foreach (var cookie in cookies)
            {
                // Cookies named api_token are left out, and the rest are joined as name=value
                // pairs separated by semicolons. For example, cookies a=1, api_token=x and b=2
                // give a=1;b=2.
                if (cookie.Name() != "api_token")
                {
                    if (stringBuilder.Length > 0)
                    {
                        stringBuilder.Append(";");
                    }
                    stringBuilder.Append(cookie.Name()).Append("=").Append(cookie.Value());
                }
            }
            // When no cookie remains, the header value is an empty string. TryAddWithoutValidation
            // skips header format checks.
            request.Headers.TryAddWithoutValidation("Cookie", stringBuilder.ToString());
            return await base.SendAsync(request, cancellationToken);
        }
    }
}
