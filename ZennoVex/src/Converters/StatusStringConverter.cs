/*
 * Produces an accessibility description for a status icon. Known icon file names map to localized
 * text, mostly AppStrings.Status plus the state name. Anything else is sent to StatusConverter for
 * a label.
 */
using System;
using System.Globalization;
using ZennoVex.Extensions;
using ZennoVex.Resources;
using Xamarin.Forms;

namespace ZennoVex.Converters
{
    public class StatusStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An icon bound as a FileImageSource is reduced to its file name, so the same switch
            // handles both it and a plain string.
            if (value is FileImageSource fileImageSource)
            {
                value = fileImageSource.File;
            }

            string contentDescription;
            switch (value as string)
            {
                case "status_overdue.png":
                    {
                        contentDescription = AppStrings.Status + " " + AppStrings.Overdue;
                        break;
                    }
                case "status_open.png":
                    {
                        contentDescription = AppStrings.Status + " " + AppStrings.Open;
                        break;
                    }
                case "status_reopened.png":
                    {
                        contentDescription = AppStrings.Status + " " + AppStrings.Reopened;
                        break;
                    }
                case "status_completed.png":
                    {
                        contentDescription = AppStrings.Status + " " + AppStrings.Completed;
                        break;
                    }
                case "status_scheduled.png":
                    {
                        contentDescription = AppStrings.Status + " " + AppStrings.Scheduled;
                        break;
                    }
                case "status_closed.png":
                    {
                        contentDescription = AppStrings.Status + " " + AppStrings.Closed;
                        break;
                    }
                case "status_na.png":
                    {
                        contentDescription = AppStrings.Status + " " + AppStrings.NA;
                        break;
                    }
                case "status_event.png":
                    {
                        // Events and store visits are described without the status prefix.
                        contentDescription = AppStrings.Events;
                        break;
                    }
                case "status_store_visit.png":
                    {
                        contentDescription = AppStrings.StoreVisit;
                        break;
                    }
                case "status_new.png":
                    {
                        contentDescription = AppStrings.Status + " " + AppStrings.New;
                        break;
                    }
                case "status_waiting.png":
                    {
                        contentDescription = AppStrings.Status + " " + AppStrings.Waiting;
                        break;
                    }
                default:
                    // StatusConverter labels only IStatusConvertible items and enums. A null, an
                    // unknown file name, or a FileImageSource already reduced to its string all
                    // come back empty, so the result is AppStrings.Status followed by a single
                    // space. For an enum value, the result is AppStrings.Status, a space, and that
                    // enum's label.
                    contentDescription = AppStrings.Status + " " + new StatusConverter().Convert(value, typeof(string), null, CultureInfo.CurrentCulture).ToString();
                    break;
            }

            return contentDescription;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Conversion is one-way; ConvertBack throws, so this converter cannot sit on a two-way
            // binding.
            throw new NotImplementedException();
        }
    }
}
