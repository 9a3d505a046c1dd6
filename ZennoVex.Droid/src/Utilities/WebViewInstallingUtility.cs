/*
 * Offers to install the system WebView package when it is missing. Choosing Install opens its
 * store page through the market: scheme, and falls back to the web store address when no app
 * handles that scheme. Any other choice, including Cancel, finishes the current activity.
 */
using Android.Content;
using Android.Net;
using System.Threading.Tasks;
using Acr.UserDialogs;
using ZennoVex.Resources;

namespace ZennoVex.Droid.Utilities
{
    public class WebViewInstallingUtility
    {
        public const string PackageName = "com.google.android.webview";

        public async static Task HandleWebViewNotInstalled()
        {
            var selection = await UserDialogs.Instance.ActionSheetAsync(AppStrings.WebViewNotInstalled, AppStrings.Cancel, null, null, AppStrings.Install);
            
            // The selection is compared with the localized Install text, so the button label and
            // this check must use the same string.
            if (selection == AppStrings.Install)
            {
                try
                {
                    Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity
                        .StartActivity(new Intent(Intent.ActionView,
                        Uri.Parse("market://details?id=" + PackageName)));
                }
                catch (ActivityNotFoundException)
                {
                    Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.
                        StartActivity(new Intent(Intent.ActionView,
                        Uri.Parse("https://play.google.com/store/apps/details?id=" + PackageName)));
                }
            }
            else
            {
                Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.Finish();
            }
        }
    }
}
