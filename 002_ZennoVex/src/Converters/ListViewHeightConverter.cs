using System;
using System.Collections;
using System.Globalization;
using Xamarin.Forms;

namespace ZennoVex.Converters
{
    /// <summary>
    /// Gives a list the height of all its rows: the item count times the row height passed as
    /// the parameter.
    /// </summary>
    public class ListViewHeightConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var count = 0;
            if (value is ICollection collection)
            {
                count = collection.Count;
            }
            else if (value is IEnumerable items)
            {
                foreach (var _ in items)
                {
                    count++;
                }
            }

            return count * System.Convert.ToDouble(parameter, CultureInfo.InvariantCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
