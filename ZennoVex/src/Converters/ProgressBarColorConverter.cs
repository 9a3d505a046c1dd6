/*
 * Picks the progress bar color from app resources: gray light for non-double values, green dark
 * for a complete fraction, and blue dark otherwise.
 */
using System;
using System.Globalization;
using ZennoVex.Helpers;
using ZennoVex.Styles;
using Xamarin.Forms;

namespace ZennoVex.Converters
{
    public class ProgressBarColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Color percentageNotStartedColor = (Color)Application.Current.Resources[ColorStyle.GrayLightColor];
            if (value is Double)
            {
                double percentNum = (double)value;
                // The value is a fraction scaled to a whole percent, so 0.996 rounds to 100 and
                // counts as complete, while 0.994 rounds to 99. A value of 0 also gets blue dark.
                percentNum = Math.Round(percentNum * 100);
                if (percentNum == 100)
                {
                    percentageNotStartedColor = (Color)Application.Current.Resources[ColorStyle.GreenDarkColor];
                }
                else
                {
                    percentageNotStartedColor = (Color)Application.Current.Resources[ColorStyle.BlueDarkColor];
                }
            }

            return percentageNotStartedColor;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
