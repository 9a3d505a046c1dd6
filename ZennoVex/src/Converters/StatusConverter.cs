/*
 * Turns a status-bearing item or a plain enum into either a status icon or a status label, chosen
 * by the binding's target type, using the GetImageSource and GetStatusLabel helpers.
 */
using System;
using System.Globalization;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Models.Tasks;
using ZennoVex.Resources;
using Xamarin.Forms;
using static ZennoVex.Extensions.EnumExtensions;

namespace ZennoVex.Converters
{
    public class StatusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is null)
            {
                return string.Empty;
            }

            try
            {
                // IStatusConvertible is tested before Enum, so an item supplies its own status. A
                // task adds its due date, whether it has a due time, and its overdue flag. A
                // deferrable item adds its local flag, and other items pass null and false.
                if (value is IStatusConvertible statusConvertible)
                {
                    var status = statusConvertible.Status();
                    DateTime? dueDate = null;
                    TimeSpan? dueTime = null;
                    var isOverdue = false;
                    if (value is ITaskVm taskVM)
                    {
                        dueDate = taskVM.DueDate;
                        // Only whether a due time exists is passed on, not the time itself.
                        dueTime = taskVM.DueTime;
                        isOverdue = taskVM.IsOverdue;
                    }

                    var isLocal = false;
                    if (value is IDeferrableVm deferrableVm)
                    {
                        isLocal = deferrableVm.IsLocal;
                    }

                    // A null status, a target type other than ImageSource or string, or any
                    // exception falls through to an empty string, even when an image was
                    // requested.
                    if (status != null)
                    {
                        if (targetType == typeof(ImageSource))
                        {
                            return (status.GetImageSource(dueDate, isLocal, dueTime.HasValue, isOverdue));
                        }

                        if (targetType == typeof(string))
                        {
                            return (status.GetStatusLabel(dueDate, isLocal, dueTime.HasValue, isOverdue));
                        }
                    }
                }
                else if (value is Enum calendarEvent)
                {
                    // Enums carry no due or local data, so fixed null and false arguments are
                    // passed.
                    if (targetType == typeof(ImageSource))
                    {
                        return (calendarEvent.GetImageSource(null, false, false, false));
                    }

                    if (targetType == typeof(string))
                    {
                        return (calendarEvent.GetStatusLabel(null, false, false, false));
                    }
                }
            }
            catch
            {
                return string.Empty;
            }

            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
