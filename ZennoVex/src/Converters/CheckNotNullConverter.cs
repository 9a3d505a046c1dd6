/*
 * Binding converter that turns any value into a bool saying whether it is non-null; an empty
 * string or zero still gives true.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ZennoVex.Converters
{
    /// <summary>
    /// True when the value is not null.
    /// </summary>
    public class CheckNotNullConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
