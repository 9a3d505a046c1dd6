/*
 * Colors a score using the shared custom coloring ranges. It falls back to the blue dark resource
 * when coloring is off, no range matches, or the value is not a double.
 */
using System;
using System.Globalization;
using ZennoVex.Services.App;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Styles;
using Xamarin.Forms;

namespace ZennoVex.Converters
{
    public class ScoreToColorConverter : IValueConverter
    {
        /// <summary>
        /// This property is static, so one setting serves every instance. If it is still null when
        /// Convert runs, the resulting exception is caught and the fallback color is returned.
        /// </summary>
        public static CustomColoring CustomColoring { get; set; }
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value is double)
                {
                    double percent = (double)value;
                    if (CustomColoring.CustomColoringEnabled)
                    {
                        foreach (CustomColoringRange range in CustomColoring.Ranges)
                        {
                            // The score is truncated before the inclusive range test, so 79.9 is
                            // checked as 79, and the first matching range in list order wins.
                            if ((int)percent >= range.Start && (int)percent <= range.End)
                            {
                                return Color.FromHex(range.Color);
                            }
                        }
                    }
                }
            }
            catch
            {
                Console.WriteLine("Error: IntToTimeStringConverter.Convert");
            }

            return Application.Current.Resources[ColorStyle.BlueDarkColor];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
