/*
 * Formats DateTime and DateTimeOffset values as text with the format type passed as parameter; any
 * other value, null included, gives empty text.
 */
using System;
using System.Globalization;
using ZennoVex.Extensions;
using Xamarin.Forms;

namespace ZennoVex.Converters
{
    /// <summary>
    /// Formats a date with the DateTimeFormatType given as parameter (DateFormat when none).
    /// </summary>
    public class DateTimeFormatConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a real DateTimeFormatType value counts; a string parameter falls back to
            // DateFormat.
            var formatType = parameter is DateTimeFormatType type ? type : DateTimeFormatType.DateFormat;

            switch (value)
            {
                case DateTime date:
                    return date.ToDateTimeFormat(formatType);
                case DateTimeOffset dateOffset:
                    // DateTime keeps the offset's clock time and drops the offset itself.
                    return dateOffset.DateTime.ToDateTimeFormat(formatType);
                default:
                    return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
