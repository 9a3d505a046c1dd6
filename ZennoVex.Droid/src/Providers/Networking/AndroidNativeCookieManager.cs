/*
 * Keeps one shared cookie handler that the HTTP message handler reads and passes to the native
 * client; constructing another instance replaces it.
 */
using Android.Webkit;
using Java.IO;
using ModernHttpClient.Android;
using Square.OkHttp3;
using ZennoVex.Services.Api.Networking;

namespace ZennoVex.Droid.Providers.Networking
{
    public class AndroidNativeCookieManager: NativeCookieHandler
    {
        public AndroidNativeCookieManager()
        {
            CurrentInstance = this;
        }
        
        /// <summary>
        /// The static initializer's constructor already stores the instance, so after type
        /// initialization this field and CurrentInstance refer to the same object.
        /// </summary>
        public static AndroidNativeCookieManager CurrentInstance = new AndroidNativeCookieManager();

    }
}
