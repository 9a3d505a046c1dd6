/*
 * Renders a WebViewExtended using an ObservableWebView as its native control and a
 * WebViewClientExtended bound to the element. All element-change handling is posted to the current
 * activity's UI thread. If the base setup throws a Java exception, the error is tracked and
 * WebViewInstallingUtility.HandleWebViewNotInstalled is awaited, and the control is not
 * configured.
 */
#nullable enable

using System;
using Android.Content;
using Microsoft.AppCenter.Crashes;
using Plugin.CurrentActivity;
using ZennoVex.Controls.WebViewExtendedControl;
using ZennoVex.Droid.Utilities;
using ZennoVex.Extensions;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(ZennoVex.Controls.WebViewExtendedControl.WebViewExtended), typeof(ZennoVex.Droid.CustomRenderers.WebViewExtendedControl.WebViewExtendedRenderer))]
namespace ZennoVex.Droid.CustomRenderers.WebViewExtendedControl
{
    public class WebViewExtendedRenderer : WebViewRenderer
    {
        public WebViewExtendedRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// The base renderer calls this to create the native WebView, so each instance of this
        /// renderer uses an ObservableWebView.
        /// </summary>
        protected override global::Android.Webkit.WebView CreateNativeControl()
        {
            return new ObservableWebView(Context);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            // The work goes through RunOnUiThread, so OnElementChanged can return before the base
            // handling and the client setup have run.
            CrossCurrentActivity.Current.Activity.RunOnUiThread(async () =>
            {
                try
                {
                    base.OnElementChanged(e);
                }
                catch (Java.Lang.Exception ex)
                {
                    ex.TrackError();
                    await WebViewInstallingUtility.HandleWebViewNotInstalled();
                    return;
                }

                if (e.NewElement != null)
                {
                    if (Element is WebViewExtended webViewExtended)
                    {
                        Control.SetWebViewClient(new WebViewClientExtended(webViewExtended));

                        // With UseWideViewPort off, the layout width follows the WebView's own
                        // width and not a viewport width that the page declares.
                        Control.Settings.UseWideViewPort = false;
                        
                        // From Lollipop on, third-party cookies are enabled for this WebView;
                        // older versions only get general cookie acceptance.
                        if (global::Android.OS.Build.VERSION.SdkInt >= global::Android.OS.BuildVersionCodes.Lollipop)
                        {
                            global::Android.Webkit.CookieManager.Instance.SetAcceptThirdPartyCookies(Control, true);
                        }
                        else
                        {
                            global::Android.Webkit.CookieManager.Instance.SetAcceptCookie(true);
                        }
                    }
                }
            });
        }
    }
}
