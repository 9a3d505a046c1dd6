using System;
using System.Globalization;
using ZennoVex.Extensions;
using Xamarin.Forms;

namespace ZennoVex.Converters
{
    /// <summary>
    /// Shows an enum value by the translation of its Description key.
    /// </summary>
    public class EnumToMultilingualStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Enum @enum ? @enum.ToMultilingualString() : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
