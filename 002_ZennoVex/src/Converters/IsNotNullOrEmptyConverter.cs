using System;
using System.Globalization;
using Xamarin.Forms;

namespace ZennoVex.Converters
{
    /// <summary>
    /// The opposite of IsNullOrEmptyConverter: true for any value that converter treats as not
    /// empty.
    /// </summary>
    public class IsNotNullOrEmptyConverter : IValueConverter
    {
        private readonly IsNullOrEmptyConverter _isNullOrEmptyConverter = new IsNullOrEmptyConverter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)_isNullOrEmptyConverter.Convert(value, targetType, parameter, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
