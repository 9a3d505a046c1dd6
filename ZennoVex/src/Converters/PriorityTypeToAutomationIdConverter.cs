/*
 * Builds an automation identifier by inserting the name of a task or ticket priority into the
 * composite format string passed as the binding parameter.
 */
using System;
using System.Globalization;
using ZennoVex.Models.Tasks;
using ZennoVex.Services.App.Models.Tickets;
using Xamarin.Forms;

namespace ZennoVex.Converters
{
    public class PriorityTypeToAutomationIdConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var result = string.Empty;
            try
            {
                // A non-string parameter makes this cast throw, and a format needing more than one
                // argument makes string.Format throw. Both are caught and yield an empty string.
                var format = (string)parameter;
                if (string.IsNullOrWhiteSpace(format))
                {
                    return string.Empty;
                }

                if (value is PriorityVm priorityType)
                {
                    // With a format of "Priority_{0}", the result is "Priority_" followed by
                    // priorityType.ToString(). Values of any other type leave the result empty.
                    result = string.Format(format, priorityType.ToString());
                }
                else if (value is TicketPriority ticketPriority)
                {
                    result = string.Format(format, ticketPriority.ToString());
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                Console.WriteLine(ex.StackTrace);
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
