/*
 * Registers font family names and a set of font sizes as application resources, keyed by the
 * public static strings. Load first reads a font scale factor from the Splat service locator. It
 * then picks a per-platform value for each key through GetValueOnPlatform and passes it to
 * Resources.Put.
 */
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Providers.DeviceInfo;
using ZennoVex.Styles.StyleControls;
using Xamarin.Forms;

namespace ZennoVex.Styles
{
    public class FontStyle : BaseStyle
    {
        public static string FontFamilyBold = "FontFamilyBold";

        public static string FontFamilyMain = "FontFamilyMain";
        
        public static string FontFamilyMainSemibold = "FontFamilyMainSemibold";

        public static string FontFamilyMainLight = "FontFamilyMainLight";

        public static string FontTinySize = "FontTinySize";

        public static string FontSmallSize = "FontSmallSize";

        public static string FontMediumSize = "FontMediumSize";

        public static string FontNormalSize = "FontNormalSize";

        public static string FontBigSize = "FontBigSize";
        
        public static string FontBiggerSize = "FontBiggerSize";

        public static string FontLargeSize = "FontLargeSize";

        protected override void Load()
        {
            // The scale is read once, at load time, so later changes to the device setting do not
            // resize these fonts. For example, a factor of 1.25 makes FontNormalSize 16 × 1.25 =
            // 20. An IDeviceInfoProvider must already be registered; otherwise GetService yields
            // null and this call throws.
            var scaleFactor = Locator.Current.GetService<IDeviceInfoProvider>().GetFontScaleFactor();
            // iOS takes the font's PostScript name, while Android takes the "file.otf#Name" asset
            // form that Xamarin.Forms expects there.
            Resources.Put(FontFamilyBold, GetValueOnPlatform("SourceSansPro-Bold", "SourceSansPro-Bold.otf#SourceSansPro-Bold"));
            Resources.Put(FontFamilyMain, GetValueOnPlatform("SourceSansPro-Regular", "SourceSansPro-Regular.otf#SourceSansPro-Regular"));
            Resources.Put(FontFamilyMainSemibold, GetValueOnPlatform("SourceSansPro-Semibold", "SourceSansPro-Semibold.otf#SourceSansPro-Semibold"));
            Resources.Put(FontFamilyMainLight, GetValueOnPlatform("SourceSansPro-Light", "SourceSansPro-Light.otf#SourceSansPro-Light"));

            // Both platform arguments are the same here, so sizes differ only by scaleFactor. The
            // values are stored as boxed doubles.
            Resources.Put(FontTinySize, GetValueOnPlatform(10.0 * scaleFactor, 10.0 * scaleFactor));
            Resources.Put(FontSmallSize, GetValueOnPlatform(12.0 * scaleFactor, 12.0 * scaleFactor));
            Resources.Put(FontMediumSize, GetValueOnPlatform(14.0 * scaleFactor, 14.0 * scaleFactor));
            Resources.Put(FontNormalSize, GetValueOnPlatform(16.0 * scaleFactor, 16.0 * scaleFactor));
            Resources.Put(FontBigSize, GetValueOnPlatform(18.0 * scaleFactor, 18.0 * scaleFactor));
            Resources.Put(FontBiggerSize, GetValueOnPlatform(20.0 * scaleFactor, 20.0 * scaleFactor));
            Resources.Put(FontLargeSize, GetValueOnPlatform(24.0 * scaleFactor, 24.0 * scaleFactor));
        }

        /// <summary>
        /// Any platform other than iOS or Android falls back to the iOS value.
        /// </summary>
        private object GetValueOnPlatform(object IosValue, object AndroidValue)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    return IosValue;
                case Device.Android:
                    return AndroidValue;
                default:
                    return IosValue;
            }
        }

        public FontStyle(Application application) : base(application)
        {
        }
    }
}
