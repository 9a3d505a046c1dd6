/*
 * Turns a calendar item into an all-day inline event for the Syncfusion calendar, using the date
 * parts of its start and end dates, its appointment colour and its title.
 */
using System.Collections.Generic;
using Syncfusion.SfCalendar.XForms;

namespace ZennoVex.Models.Calendar
{
    public class CalendarItemAppointment : CalendarInlineEvent
    {
        public CalendarItemAppointment(CalendarItemVm calendarItem)
        {
            StartTime = calendarItem.StartDate.GetValueOrDefault().Date;

            EndTime = calendarItem.EndDate.Date;

            IsAllDay = true;

            Color = calendarItem.GetAppointmentColor();

            Subject = calendarItem.Title;
        }
    }
}
