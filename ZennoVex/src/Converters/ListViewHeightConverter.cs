using System;
using System.Globalization;
using System.Collections;
using Xamarin.Forms;

namespace ZennoVex.Converters
{
    /// <summary>
    /// Heights a list to fit all its rows: the item count times the row height given as parameter.
    /// </summary>
    public class ListViewHeightConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var rowHeight = double.TryParse(parameter?.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out var height) ? height : 0;

            return value is ICollection items ? items.Count * rowHeight : 0d;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
