using System;
using System.Globalization;
using Xamarin.Forms;
using ZennoVex.Extensions;

namespace ZennoVex.Converters
{
    /// <summary>
    /// Shows an enum value as its translated text, looked up by the value's Description.
    /// </summary>
    public class EnumToMultilingualStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value.ToMultilingualString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
