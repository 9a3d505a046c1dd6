using System;
using System.Globalization;
using System.Net;
using Xamarin.Forms;

namespace ZennoVex.Converters
{
    /// <summary>
    /// Turns HTML entities such as "&amp;amp;" back into plain text.
    /// </summary>
    public class HtmlDecoderConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return WebUtility.HtmlDecode(value as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
