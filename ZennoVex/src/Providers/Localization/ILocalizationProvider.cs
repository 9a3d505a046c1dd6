/*
 * Declares getting and setting the culture as a CultureInfo.
 */
using System.Globalization;

namespace ZennoVex.Providers.Localization
{
    public interface ILocalizationProvider
    {
        CultureInfo GetCulture();
        void SetCulture(CultureInfo cultureInfo);

    }
}
