/*
 * Chooses a percentage label style from app resources using two inputs. The font size selects one
 * of three style families, and the progress value selects the not-started, complete or in-progress
 * style within that family.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ZennoVex.Converters
{
    public class ProgressLabelStyleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Style percentageNotStartedStyle = (Style)Application.Current.Resources["PercentageNotStartedTextStyle"];
            // The parameter is used only if it is a boxed double; otherwise the FontMediumSize
            // resource is the default, so an omitted parameter selects the medium family.
            double fontSize = parameter as double? ?? (double)Application.Current.Resources["FontMediumSize"];
            // A null value fails both type tests and keeps the medium not-started style.
            if (!(value is double) && !(value is double?))
            {
                return percentageNotStartedStyle;
            }

            // Unlike ProgressBarColorConverter, the value is read as a whole percentage. 0 and 100
            // are compared exactly, so 99.9 and 0.5 both get the in-progress style.
            double percentNum = value is double ? (double)value : (double?)value ?? 0;

            // Sizes are compared exactly against the resource values, and medium is checked first.
            // A size matching none of the three keeps the medium not-started style.
            if (fontSize == (double)Application.Current.Resources["FontMediumSize"])
            {
                if (percentNum == 0)
                {
                    percentageNotStartedStyle = (Style)Application.Current.Resources["PercentageNotStartedTextStyle"];
                }
                else if (percentNum == 100)
                {
                    percentageNotStartedStyle = (Style)Application.Current.Resources["PercentageCompleteTextStyle"];
                }
                else
                {
                    percentageNotStartedStyle = (Style)Application.Current.Resources["BlueDarkMediumSemiboldStyle"];
                }
            }
            else if (fontSize == (double)Application.Current.Resources["FontNormalSize"])
            {
                if (percentNum == 0)
                {
                    percentageNotStartedStyle = (Style)Application.Current.Resources["PercentageNotStartedNormalStyle"];
                }
                else if (percentNum == 100)
                {
                    percentageNotStartedStyle = (Style)Application.Current.Resources["PercentageCompleteNormalStyle"];
                }
                else
                {
                    percentageNotStartedStyle = (Style)Application.Current.Resources["BlueDarkNormalSemiboldStyle"];
                }
            }
            else if (fontSize == (double)Application.Current.Resources["FontBigSize"])
            {
                if (percentNum == 0)
                {
                    percentageNotStartedStyle = (Style)Application.Current.Resources["PercentageNotStartedBigStyle"];
                }
                else if (percentNum == 100)
                {
                    percentageNotStartedStyle = (Style)Application.Current.Resources["PercentageCompleteBigStyle"];
                }
                else
                {
                    percentageNotStartedStyle = (Style)Application.Current.Resources["BlueDarkBigSemiboldStyle"];
                }
            }

            return percentageNotStartedStyle;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
