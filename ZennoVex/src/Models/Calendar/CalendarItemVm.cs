/*
 * Extends a task view model with calendar data: an end date, entity and event types, and a read
 * flag. From these and the inherited task state (StartDate, TaskType and the overdue, closed and
 * complete flags) it derives display values: icon, type label, date range and overdue flag. The
 * icon and the appointment colour both branch on the entity type first. Only entries that are not
 * events or store visits look at the status flags. Colours come from the running application's
 * resource dictionary, so GetAppointmentColor needs Application.Current with those colour keys
 * loaded.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using ZennoVex.Extensions;
using ZennoVex.Models.Tasks;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.Calendar;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Styles;

namespace ZennoVex.Models.Calendar
{
    /// <summary>
    /// Task entry shown on the calendar, adding an end date and the entity and event type.
    /// </summary>
    public class CalendarItemVm:TaskViewTaskVm
    {
        public CalendarItemVm()
        {
        }

        /// <summary>
        /// EndDate is paired with the inherited StartDate in DateRange, and only its date part is
        /// used by IsDueDatePassed.
        /// </summary>
        public DateTime EndDate { get; set; }

        public CalendarEventTypes EventType { get; set; }
        
        public CalendarEntityTypes EntityType { get; set; }
        
        public bool IsRead { get; set; }
        
        /// <summary>
        /// Recomputed on every read from EntityType and, for task entries, the inherited status
        /// flags.
        /// </summary>
        public string EventIcon => GetEventIcon();

        /// <summary>
        /// Only events hide the type label; store visits and tasks show TypeName.
        /// </summary>
        public bool IsTypeVisible => EntityType != CalendarEntityTypes.Event;

        public string TypeName => GetTypeName();
        
        /// <summary>
        /// Date-based check only: due today is not yet passed.
        /// </summary>
        public bool IsDueDatePassed => EndDate.Date.IsDayPassed();

        /// <summary>
        /// One date when start and end fall on the same day, otherwise "start - end".
        /// </summary>
        public string DateRange => StartDate.GetValueOrDefault().Date == EndDate.Date
            ? StartDate.ToDateTimeFormat(DateTimeFormatType.DateFormat)
            : $"{StartDate.ToDateTimeFormat(DateTimeFormatType.DateFormat)} - {EndDate.ToDateTimeFormat(DateTimeFormatType.DateFormat)}";


        private string GetEventIcon()
        {
            // Events and store visits get a fixed icon whatever their status.
            switch (EntityType)
            {
                case CalendarEntityTypes.Event:
                    return "status_event.png";
                case CalendarEntityTypes.StoreVisit:
                    return "status_store_visit.png";
                default:
                    // Tasks and any other entity type fall back to the status icon.
                    return GetStatusIcon();
            }
        }

        private string GetTypeName()
        {
            // A store visit is labelled by its entity type before TaskType is checked, so its
            // TaskType never affects the label.
            if (EntityType == CalendarEntityTypes.StoreVisit)
            {
                return AppStrings.StoreVisit;
            }

            // Task types not listed here give an empty name.
            var typeName = string.Empty;
            // For example, a task entry whose TaskType is QuickTask gets AppStrings.QuickTask.
            switch (TaskType)
            {
                case TaskTypes.UserTask:
                    typeName = AppStrings.UserTask;
                    break;
                case TaskTypes.RoleTask:
                    typeName = AppStrings.RoleTask;
                    break;
                case TaskTypes.QuickTask:
                    typeName = AppStrings.QuickTask;
                    break;
                case TaskTypes.StoreVisitTask:
                    typeName = AppStrings.StoreVisitTask;
                    break;
                case TaskTypes.QuickWalkTask:
                    typeName = AppStrings.QuickWalkTask;
                    break;
                case TaskTypes.CommunicationsTask:
                    typeName = AppStrings.CommunicationTask;
                    break;
                case TaskTypes.VisitFollowUpTask:
                    typeName = AppStrings.VisitFollowUpTask;
                    break;
                case TaskTypes.ValidationTask:
                    typeName = AppStrings.ValidationTask;
                    break;
                case TaskTypes.IndividualTask:
                    typeName = AppStrings.IndividualTask;
                    break;
            }

            return typeName;
        }

        private string GetStatusIcon()
        {
            // Overdue is checked first, so an item both overdue and closed shows as overdue.
            if (IsOverdue)
            {
                return "status_overdue.png";
            }

            if (IsClosed)
            {
                return "status_closed.png";
            }

            // An item that is both closed and complete shows the closed icon, because IsClosed is
            // tested first.
            if (IsComplete)
            {
                return "status_completed.png";
            }

            // Reached only when none of the overdue, closed or complete flags is set.
            return "status_open.png";
        }

        /// <summary>
        /// Each branch casts a resource value to Color, so every key used here must hold a Color in
        /// the current application's resources.
        /// </summary>
        public Color GetAppointmentColor()
        {
            switch (EntityType)
            {
                case CalendarEntityTypes.Event:
                    return (Color)Application.Current.Resources[ColorStyle.YellowColor];
                case CalendarEntityTypes.StoreVisit:
                    return (Color)Application.Current.Resources[ColorStyle.PurpleColor];
                // Same priority as the icon, but completed tasks keep the default blue.
                case CalendarEntityTypes.Task:

                    if (IsOverdue)
                    {
                        return (Color)Application.Current.Resources[ColorStyle.RedDarkColor];
                    }

                    if (IsClosed)
                    {
                        return (Color)Application.Current.Resources[ColorStyle.GrayLightColor];
                    }

                    // Open tasks also end here and share the dark blue.
                    return (Color)Application.Current.Resources[ColorStyle.BlueDarkColor];
                // Entity types other than Event, StoreVisit and Task get the same dark blue as an
                // open task.
                default:
                    return (Color)Application.Current.Resources[ColorStyle.BlueDarkColor];
            }
        }
    }
}
