/*
 * Returns whether the bound value equals the converter parameter, using object.Equals. So a boxed
 * int 1 against the XAML string parameter "1" gives false.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ZennoVex.Converters
{
    public class ValueEquelParamConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Equals(value, parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }
    }
}
