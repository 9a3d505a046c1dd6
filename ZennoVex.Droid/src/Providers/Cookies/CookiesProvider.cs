/*
 * Manages the API token cookie for the embedded web view. It formats the token as a cookie that
 * covers the whole site and can wipe cookies from both the WebView store and the native cookie
 * manager.
 */
using Android.Webkit;
using ZennoVex.Controls.WebViewExtendedControl;
using ZennoVex.Droid.Providers.Networking;
using ZennoVex.Droid.Utilities;
using ZennoVex.Providers.Cookie;

namespace ZennoVex.Droid.Providers.Cookies
{
    public class CookiesProvider : ICookiesProvider
    {
        const string COOKIE_API_TOKEN = "api_token";

        void SetCookie(string domain, string cookie)
        {
            CookieManager.Instance.SetCookie(domain, cookie);
        }

        public void ClearAllCookies()
        {
            CookieManager.Instance.RemoveAllCookie();
            AndroidNativeCookieManager.CurrentInstance.DeleteCookies();
        }

        string BuildCookie(string name, string value)
        {
            // Example: name api_token with token abc gives "api_token=abc; path=/".
            return name + "=" + value + ";" + " path=/";
        }

        public void SetApiTokenCookie()
        {
            SetCookie(WebViewExtendedUtil.Domain, (string)GetApiTokenCookie());
        }

        public object GetApiTokenCookie()
        {
            return BuildCookie(COOKIE_API_TOKEN, WebViewExtendedUtil.AccessToken);
        }
    }
}
