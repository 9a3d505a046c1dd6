/*
 * Holds list-row binding converters. Two format a minute count through the ToWorkEffort extension.
 * The other two tell whether a bound item is not the first or not the last in the list passed as
 * the converter parameter. The position checks read that list's ItemsSource at conversion time and
 * compare items with Equals. They fall back to true whenever the parameter or its source cannot be
 * cast or read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using ZennoVex.Extensions;
using ZennoVex.Controls.DropDownControl;

namespace ZennoVex.Converters
{

    public class IntToTimeStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Non-int values show the formatted text for zero minutes rather than an empty string.
            string result = 0.ToWorkEffort() ;
            try
            {
                if (value is int)
                { 
                    int minutes = (int)value;
                    result = minutes.ToWorkEffort();
                }
            }
            catch
            {
                Console.WriteLine("Error: IntToTimeStringConverter.Convert");
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class NullableIntToTimeStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unlike the converter above, anything that is not an int, including null, gives an
            // empty string. A boxed int? that has a value still matches the int check.
            string result = string.Empty;
            try
            {
                if (value is int)
                {
                    int minutes = (int)value;
                    result = minutes.ToWorkEffort();
                }
            }
            catch
            {
                Console.WriteLine("Error: IntToTimeStringConverter.Convert");
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class IsNotFirstListItem : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null values are treated as not first.
            if (value != null)
            {
                try
                {                    
                    // The parameter must be a Xamarin.Forms ListView; any other type makes this
                    // cast throw, and the catch returns true.
                    ListView listView = (ListView)parameter;
                    if (listView.IsGroupingEnabled)
                    {
                        // In grouped mode each group is searched for the item, and only the first
                        // entry of the group holding it counts, so the first item of every group
                        // returns false. An item found in no group falls through to true.
                        List<IEnumerable<object>> groupedItemSource = ((IEnumerable<IEnumerable<object>>)listView.ItemsSource).ToList();
                        foreach (IEnumerable<object> item in groupedItemSource)
                        {
                            if (item.Contains(value))
                            {
                                if (item.FirstOrDefault()?.Equals(value) ?? false)
                                {
                                    return false;
                                }
                                else
                                {
                                    return true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // An empty source gives null from FirstOrDefault, which the ?? turns into
                        // false, so the method returns true.
                        if (((IEnumerable<object>)listView.ItemsSource).ToList().FirstOrDefault()?.Equals(value) ?? false)
                        {
                            return false;
                        }
                    }
                }
                catch   
                {
                    return true;
                } 
            }

            return true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return true;
        }
    }

    public class IsNotLastListItem : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                try
                {
                    // The parameter forms are tried in order: a plain item sequence, an
                    // SfListView, a ListView, then a DropDownView. Any other parameter returns
                    // true.
                    IEnumerable<object> itemSource = parameter as IEnumerable<object>;
                    if (itemSource != null)
                    {                       
                        // Last on an empty sequence throws, and the catch turns that into true.
                        // For example, with items A, B, C, the value C returns false, while A or B
                        // returns true.
                        return !itemSource.Last().Equals(value);
                    }

                    SfListView sfListView = parameter as SfListView;
                    if (sfListView != null)
                    {
                        return !((IEnumerable<object>)sfListView.ItemsSource).ToList().Last().Equals(value);
                    }

                    if (parameter is ListView)
                    {
                        ListView listView = (ListView)parameter;
                        if (listView.IsGroupingEnabled)
                        {
                            List<IEnumerable<object>> groupedItemSource = ((IEnumerable<IEnumerable<object>>)listView.ItemsSource).ToList();
                            foreach (IEnumerable<object> item in groupedItemSource)
                            {
                                if (item.Contains(value))
                                {
                                    // Only the last entry of the group holding the item returns
                                    // false, so each group's final item is treated as last.
                                    if (item.Last().Equals(value))
                                    {
                                        return false;
                                    }
                                    else
                                    {
                                        return true;
                                    }
                                }
                            }

                            return true;
                        }
                        else
                        {
                            return !((IEnumerable<object>)listView.ItemsSource).ToList().Last().Equals(value);
                        }
                    }

                    if (parameter is DropDownView)
                    {
                        if (((IEnumerable<object>)((DropDownView)parameter).ItemsSource).ToList().Last().Equals(value))
                        {
                            return false;
                        }
                    }
                }
                catch
                {
                    return true;
                }
            }

            return true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return true;
        }
    }
}
