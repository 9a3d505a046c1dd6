/*
 * Runs a web login inside a WebViewAuthView and passes the resulting tokens back to it. The
 * renderer installs a CookieWebViewClient, turns on cookies and loads AuthUrl. On each page start
 * or finish, the client reads the cookies for that URL. Once both api_token and api_refresh_token
 * hold values, it raises OnCompleted on the view one time. Each page start is also reported
 * through OnLoaded.
 */
#nullable enable

using System;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Net.Http;
using Android.Webkit;
using ZennoVex.Controls.WebViewAuth;
using ZennoVex.Extensions;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(ZennoVex.Controls.WebViewAuth.WebViewAuthView), typeof(ZennoVex.Droid.CustomRenderers.WebViewAuth.WebViewAuthRenderer))]
namespace ZennoVex.Droid.CustomRenderers.WebViewAuth
{
    public class CookieWebViewClient : WebViewClient
    {
        readonly WebViewAuthView _webViewAuthView;

        /// <summary>
        /// Set once the tokens are reported, so OnCompleted fires at most once per client even
        /// though both page callbacks look for tokens.
        /// </summary>
        bool _isComplete;

        /// <summary>
        /// Tokens build up across calls: a value found on an earlier page stays until another
        /// cookie with that name replaces it.
        /// </summary>
        string _token = string.Empty;
        string _refreshToken = string.Empty;

        public CookieWebViewClient(WebViewAuthView webViewAuthView)
        {
            _webViewAuthView = webViewAuthView;
        }

        public override void OnPageStarted(global::Android.Webkit.WebView? view, string? url, Bitmap? favicon)
        {
            _webViewAuthView?.OnLoaded(new LoadEventArgs(url));

            // When the tokens are found at page start, completion is raised and the base
            // OnPageStarted is not called for that page.
            if (!_isComplete && IsWebViewHasToken(view, url))
            {
                _isComplete = true;
                _webViewAuthView?.OnCompleted(new CompleteEventArgs(_token, _refreshToken));
                return;
            }

            base.OnPageStarted(view, url, favicon);
        }

        public override void OnPageFinished(global::Android.Webkit.WebView? view, string? url)
        {
            // With no cookies for the URL there is nothing to check, and the method returns
            // without calling the base.
            var cookies = CookieManager.Instance.GetCookie(url);
            if (string.IsNullOrWhiteSpace(cookies))
            {
                return;
            }

            if (!_isComplete && IsWebViewHasToken(view, url))
            {
                _isComplete = true;
                _webViewAuthView?.OnCompleted(new CompleteEventArgs(_token, _refreshToken));
            }

            base.OnPageFinished(view, url);
        }

        bool IsWebViewHasToken(global::Android.Webkit.WebView? webView, string? url)
        {
            var cookies = CookieManager.Instance.GetCookie(url);
            if (string.IsNullOrWhiteSpace(cookies))
            {
                return false;
            }

            // The cookie string is split on ';' into pairs, and each pair is split on its first
            // '=' only. For example, ' api_token=ab=c' gives the name ' api_token' and the value
            // 'ab=c', and the trimmed name matches.
            var cookieValues = cookies.Split(';');
            foreach (var cookieValue in cookieValues)
            {
                var seg = cookieValue.Split(new[] { '=' }, 2);
                if (seg.Length < 2)
                {
                    continue;
                }

                // A name that contains ':' is cut at the first colon before the comparison, so
                // 'api_token:x' matches as api_token.
                if (seg[0].Contains(":"))
                {
                    seg[0] = seg[0].Substring(0, seg[0].IndexOf(":"));
                }

                if (seg[0].Trim() == "api_token")
                {
                    // All text after the first '=' is kept; cookies with no '=' are skipped above.
                    _token = seg[1];
                }

                if (seg[0].Trim() == "api_refresh_token")
                {
                    _refreshToken = seg[1];
                }
            }

            if (!string.IsNullOrEmpty(_token) && !string.IsNullOrEmpty(_refreshToken))
            {
                return true;
            }

            return false;
        }

        public override void OnReceivedSslError(global::Android.Webkit.WebView? view, SslErrorHandler? handler, SslError? error)
        {
            if (handler != null)
            {
                // Every certificate error that comes with a handler is cancelled, so that page
                // load does not go on over that connection.
                handler.Cancel();
            }
            else
            {
                base.OnReceivedSslError(view, null, error);
            }
        }
    }

    public class WebViewAuthRenderer : WebViewRenderer
    {
        public WebViewAuthRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// If the base setup throws, the error is tracked, HandleWebViewNotInstalled is awaited,
        /// and no client or URL is set.
        /// </summary>
        protected override async void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            try
            {
                base.OnElementChanged(e);
            }
            catch (Exception ex)
            {
                ex.TrackError();
                await Utilities.WebViewInstallingUtility.HandleWebViewNotInstalled();
                return;
            }

            if (e.NewElement != null)
            {
                // The client gets the element only if it is a WebViewAuthView and null otherwise;
                // the client's calls to the view are null-conditional.
                Control.SetWebViewClient(new CookieWebViewClient(Element as WebViewAuthView));

                // From Lollipop on, third-party cookies are allowed for this WebView; earlier
                // versions only switch on cookie acceptance in general.
                if (global::Android.OS.Build.VERSION.SdkInt >= global::Android.OS.BuildVersionCodes.Lollipop)
                    CookieManager.Instance.SetAcceptThirdPartyCookies(Control, true);
                else
                    CookieManager.Instance.SetAcceptCookie(true);

                var url = (Element as WebViewAuthView)?.AuthUrl;
                if (!string.IsNullOrEmpty(url))
                {
                    Control.LoadUrl(url);
                }
            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // A later change of AuthUrl loads the new address in the same WebView; an empty or
            // null value is ignored.
            if (e.PropertyName == WebViewAuthView.AuthUrlProperty.PropertyName)
            {
                var url = (Element as WebViewAuthView)?.AuthUrl;
                if (!string.IsNullOrEmpty(url))
                {
                    Control.LoadUrl(url);
                }
            }
        }
    }
}
