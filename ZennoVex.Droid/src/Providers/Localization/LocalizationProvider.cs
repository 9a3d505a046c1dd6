/*
 * Maps the Android default locale to a .NET culture and applies a culture to the current thread,
 * falling back rather than throwing.
 */
using Android.Content;
using System;
using System.Globalization;
using ZennoVex.Droid.Providers.Localization;
using ZennoVex.Providers.Localization;

namespace ZennoVex.Droid.Providers.Localization
{
    public class LocalizationProvider : ILocalizationProvider
    {
        public CultureInfo GetCulture()
        {
            string strLocale = "en";
            CultureInfo cultureInfo = null;
            try
            {
                // Java writes locales as en_US, while .NET expects en-US. If reading the locale
                // fails, strLocale stays "en"; if only the culture lookup fails, the converted
                // string is kept.
                strLocale = Java.Util.Locale.Default.ToString().Replace("_", "-");
                cultureInfo = new CultureInfo(strLocale);
            }
            catch
            {
                cultureInfo = null;
            }

            if (cultureInfo == null)
            {
                try
                {
                    // The second attempt uses the language code alone, so en-US becomes en. If
                    // this attempt also fails, the result is null.
                    cultureInfo = new CultureInfo(strLocale.Substring(0, 2));
                }
                catch
                {
                    cultureInfo = null;
                }
            }

            return cultureInfo;
        }

        public void SetCulture(CultureInfo cultureInfo)
        {
            if (cultureInfo == null)
            {
                return;
            }
            try
            {
                // Only the calling thread changes. A null culture is ignored and errors are
                // swallowed.
                System.Threading.Thread.CurrentThread.CurrentCulture = cultureInfo;
                System.Threading.Thread.CurrentThread.CurrentUICulture = cultureInfo;
            }
            catch
            {

            }
        }
    }
}
