/*
 * Converts task and ticket priorities to localized display names, and maps a description string
 * back to a task priority. Both directions fall back to PriorityVm.None.
 */
using System;
using System.Globalization;
using ZennoVex.Extensions;
using ZennoVex.Models.Tasks;
using ZennoVex.Services.App.Models.Tickets;        
using Xamarin.Forms;

namespace ZennoVex.Converters
{
    public class PriorityTypeToNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Any other value type, including null, or an exception from either lookup, yields
                // the localized text of PriorityVm.None.
                if (value is PriorityVm priorityType)
                {
                    return priorityType.ToMultilingualString();
                }
                else if (value is TicketPriority ticketPriority)
                {
                    return ticketPriority.ToMultilingualString();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                Console.WriteLine(ex.StackTrace);
            }

            return PriorityVm.None.ToMultilingualString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The reverse direction always produces a PriorityVm, even when the bound source holds
            // a TicketPriority. A non-string value or any exception from FromDescription gives
            // PriorityVm.None.
            try
            {
                var priorityText = value as string;
                if (priorityText != null)
                {
                    return priorityText.FromDescription<PriorityVm>();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                Console.WriteLine(ex.StackTrace);
            }

            return PriorityVm.None;
        }
    }
}
