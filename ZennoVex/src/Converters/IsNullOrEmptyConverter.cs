/*
 * Reports whether a bound value counts as empty by testing its runtime type in a fixed order and
 * returning a boolean.
 */
using System;
using System.Collections;
using System.Globalization;
using Xamarin.Forms;

namespace ZennoVex.Converters
{
    public class IsNullOrEmptyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string text)
            {
                // Whitespace-only text also counts as empty.
                return string.IsNullOrWhiteSpace(text);
            }

            if (value is IList array)
            {
                return array.Count == 0;
            }

            if (value is long longValue)
            {
                return longValue == 0;
            }

            if (value is int intValue)
            {
                return intValue == 0;
            }

            // Any other type, such as a double 0 or a collection that is not an IList, counts as
            // empty only when it is null.
            return value == null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
