using System;
using System.Globalization;
using System.Net;
using Xamarin.Forms;

namespace ZennoVex.Converters
{
    /// <summary>
    /// Decodes HTML entities in a string, e.g. &amp;amp; to &amp;.
    /// </summary>
    public class HtmlDecoderConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is string text ? WebUtility.HtmlDecode(text) : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
