/*
 * Holds the app's build-time and run-time settings as static members. The mutable BundleConfig
 * field decides which AppCenter app id GetAppId hands back, per platform, while the constants and
 * flags are read directly by other code. No state is shared beyond these statics, and no
 * initialization order is needed.
 */
using System.ComponentModel;
using Xamarin.Forms;

namespace ZennoVex
{
    public static class Config
    {
        /// <summary>
        /// Store is the default flavour, and the field is writable, so GetAppId returns whatever id
        /// matches the value held at the time it is called.
        /// </summary>
        public static BundleConfigs BundleConfig = BundleConfigs.Store;

        public static bool IsAnalyticEnabled { get; set; } = true;
        public static bool IsWeakPerformance { get; set; } = false;

        public const bool DebugDeferredQueueEnabled = false;

        public const bool ThrowOnDbAccessInUiThread = true;

        public const bool PublicStoreEnabled = true;

        private const string IosAppId_Store = "<APPCENTER_IOS_STORE_APP_ID>";
        private const string IosAppId_CustomPridatro = "<APPCENTER_IOS_CUSTOM_APP_ID>";

        private const string IosAppId_InHouse = "<APPCENTER_IOS_INHOUSE_APP_ID>";

        private const string AndroidAppId_Store = "<APPCENTER_ANDROID_STORE_APP_ID>";
        private const string AndroidAppId_CustomPridatro = "<APPCENTER_ANDROID_CUSTOM_APP_ID>";

        private const string AndroidAppId_InHouse = "<APPCENTER_ANDROID_INHOUSE_APP_ID>";
        
        public const string GoogleAnalyticsIdentifierIos = "<GOOGLE_ANALYTICS_ID>";
        public const string GoogleAnalyticsIdentifierAndroid = "<GOOGLE_ANALYTICS_ID>";
        public const int GoogleAnalyticsDispatchPeriod = 30;
        public const bool GoogleAnalyticsEnabled = false;

        public static bool MobileIronSupporting => Device.RuntimePlatform != Device.iOS && false;

        public static bool IsTrackingFailedHttpRequest = true;

        public const bool RestServiceDeepLog = false;

        public static bool IsLogTrackerAvailable = true;

        public const string SyncfusionLicenseKey = "<SYNCFUSION_LICENSE_KEY>";

        public const string ServerVersionMinSupport = "2.10";

        /// <summary>
        /// Picks the pair of ids for the current flavour, then chooses the iOS member on iOS and
        /// the Android member on every other platform. Debug and any unlisted value both fall back
        /// to the in-house ids.
        /// </summary>
        public static string GetAppId()
        {
            switch (BundleConfig)
            {
                case BundleConfigs.Debug:
                case BundleConfigs.InHouse:
                    return Device.RuntimePlatform == Device.iOS ? IosAppId_InHouse : AndroidAppId_InHouse;
                case BundleConfigs.Store:
                    return Device.RuntimePlatform == Device.iOS ? IosAppId_Store : AndroidAppId_Store;
                case BundleConfigs.Custom_Pridatro:
                    return Device.RuntimePlatform == Device.iOS ? IosAppId_CustomPridatro : AndroidAppId_CustomPridatro;
                default:
                    return Device.RuntimePlatform == Device.iOS ? IosAppId_InHouse : AndroidAppId_InHouse;
            }
        }

        /// <summary>
        /// Each Description attribute carries the label for its flavour, so Store is labelled
        /// "Public".
        /// </summary>
        public enum BundleConfigs
        {
            [Description("Debug")] Debug,
            [Description("In-House")] InHouse,
            [Description("Public")] Store,
            [Description("Pridatro")] Custom_Pridatro
        }
    }
}
