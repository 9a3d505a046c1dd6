/*
 * Turns a double percentage into whole-number text with a percent sign; other types, including int
 * or decimal, give empty text.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ZennoVex.Converters
{
    /// <summary>
    /// Shows a percentage number, e.g. 42.4 as "42%".
    /// </summary>
    public class PercentFormatConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Math.Round rounds halves to even, so 42.5 gives "42%" and 43.5 gives "44%".
            return value is double percent ? $"{Math.Round(percent)}%" : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
