/*
 * Bool converter giving the negation of IsNullOrEmptyConverter for the same value and parameter.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ZennoVex.Converters
{
    /// <summary>
    /// The opposite of IsNullOrEmptyConverter.
    /// </summary>
    public class IsNotNullOrEmptyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A new IsNullOrEmptyConverter is made on each call; the unboxing cast throws unless
            // it returns a bool.
            return !(bool)new IsNullOrEmptyConverter().Convert(value, targetType, parameter, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
