using System;
using System.Globalization;
using Xamarin.Forms;

namespace ZennoVex.Converters
{
    /// <summary>
    /// Shows a 0-100 value as a whole percentage, for example 42.6 as "43%".
    /// </summary>
    public class PercentFormatConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? string.Empty : $"{System.Convert.ToDouble(value, culture):0}%";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
