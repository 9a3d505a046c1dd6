using System;
using System.Globalization;
using Xamarin.Forms;
using ZennoVex.Extensions;

namespace ZennoVex.Converters
{
    /// <summary>
    /// Formats a date with the app's date formats; the parameter picks the DateTimeFormatType and
    /// defaults to DateFormat. Values that are not dates give an empty string.
    /// </summary>
    public class DateTimeFormatConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var formatType = parameter is DateTimeFormatType type ? type : DateTimeFormatType.DateFormat;

            switch (value)
            {
                case DateTime date:
                    return date.ToDateTimeFormat(formatType);
                case DateTimeOffset dateOffset:
                    return dateOffset.LocalDateTime.ToDateTimeFormat(formatType);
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
