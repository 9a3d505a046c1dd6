/*
 * WebViewClient that links a native WebView to its WebViewExtended element. Navigation requests
 * are handed to the element as load events instead of being loaded by the WebView. Each page load
 * sets the API token cookie and flips IsLoading. Cookies are cleared two seconds after a page
 * finishes, or immediately on an error. When the view is an ObservableWebView, its content height
 * is fed back into the element's HeightRequest.
 */
using System.Threading.Tasks;
using Android.Graphics;
using Android.Webkit;
using Splat;
using ZennoVex.Controls.WebViewAuth;
using ZennoVex.Controls.WebViewExtendedControl;
using ZennoVex.Providers.Cookie;
using Xamarin.Forms;

namespace ZennoVex.Droid.CustomRenderers.WebViewExtendedControl
{
    public class WebViewClientExtended : WebViewClient
    {
        /// <summary>
        /// May be null; the lifecycle overrides check it before use.
        /// </summary>
        private readonly WebViewExtended _webViewExtended;

        public WebViewClientExtended(WebViewExtended webViewExtended)
        {
            _webViewExtended = webViewExtended;
        }

        //for API level 21 below
        [System.Obsolete("deprecated")]
        public override bool ShouldOverrideUrlLoading(global::Android.Webkit.WebView view, string url)
        {
            // Returning true stops the WebView from navigating on its own; the element receives
            // the URL through OnLoaded and handles it.
            _webViewExtended?.OnLoaded(new LoadEventArgs(url));
            return true;
        }

        //for API level 21 and above
        public override bool ShouldOverrideUrlLoading(global::Android.Webkit.WebView view, IWebResourceRequest request)
        {
            // Same handling for the request-based overload used from API level 21; only the URL is
            // passed on.
            _webViewExtended?.OnLoaded(new LoadEventArgs(request.Url.ToString()));
            return true;
        }

        public override void OnPageStarted(global::Android.Webkit.WebView view, string url, Bitmap favicon)
        {
            // Sets the API token cookie on each page start, before the base handling runs.
            Locator.Current.GetService<ICookiesProvider>().SetApiTokenCookie();
            base.OnPageStarted(view, url, favicon);

            if (_webViewExtended != null)
            {
                _webViewExtended.IsLoading = true;
            }

            if (view is ObservableWebView observableWebView)
            {
                // Re-assigned on every page start, so the height callback points at this client's
                // element.
                observableWebView.OnHeightChanged = OnHeightChanged;
            }
        }

        public override void OnPageFinished(global::Android.Webkit.WebView view, string url)
        {
            base.OnPageFinished(view, url);

            if (_webViewExtended != null)
            {
                // IsLoading is set on the main thread, while the cookie cleanup below runs on the
                // thread pool.
                Device.BeginInvokeOnMainThread(() =>
                {
                    _webViewExtended.IsLoading = false;
                });
                Task.Run(async () =>
                {
                    // Waits 2000 ms after each finished page before clearing all cookies through
                    // the provider.
                    await Task.Delay(2000);
                    Locator.Current.GetService<ICookiesProvider>().ClearAllCookies();
                });
            }
        }

        public override void OnReceivedError(global::Android.Webkit.WebView view, IWebResourceRequest request, WebResourceError error)
        {
            // Any resource error, including one for a sub-resource, clears all cookies before the
            // base handling.
            Locator.Current.GetService<ICookiesProvider>().ClearAllCookies();
            base.OnReceivedError(view, request, error);
        }

        private void OnHeightChanged(int height)
        {
            // Content height from ObservableWebView becomes the element's requested height, so the
            // element resizes to fit its page.
            _webViewExtended.HeightRequest = height;
        }
    }
}
