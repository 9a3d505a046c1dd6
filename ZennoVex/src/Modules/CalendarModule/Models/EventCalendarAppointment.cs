/*
 * Calendar entry for events, quick items, store visits and several task types, carrying dates,
 * type, status and the display values derived from them. The two-argument constructor sets the
 * type, parses the status text and then picks the colour; that order matters because SetColor
 * reads Status for task types. UpdateExtData fills the date range, the status icon and the
 * task-type icon and name from the current properties. It has to be called again after those
 * properties change, since only IconSource raises a notification. The deferred id list reports
 * whether any action is pending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using ZennoVex.Models.Tasks;
using Xamarin.Forms;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Helpers;
using ZennoVex.Resources;
using ZennoVex.Styles;

namespace ZennoVex.Modules.CalendarModule.Models
{
    public class EventCalendarAppointment : BaseVm, IStatusHolder<CalendarItemStatus>, IDeferrableVm
    {
        private string _iconSource = string.Empty;

        /// <summary>
        /// Leaves Color, Status and the derived display values at their defaults until they are
        /// set.
        /// </summary>
        public EventCalendarAppointment() { }

        public EventCalendarAppointment(CalendarItemType calendarType, string status)
        {
            CalendarType = calendarType;
            SetStatusStr(status);
            SetColor();
        }

        private void SetStatusStr(string status)
        {
            // A null status leaves Status unchanged.
            if (status == null)
                return;

            status = status.ToLower();

            try
            {
                CalendarItemStatus statusEnum = CalendarItemStatus.None;

                // Matching is case-insensitive. An unknown name leaves Status at its prior value,
                // and a numeric string is accepted as the underlying enum value.
                if (Enum.TryParse(status, true, out statusEnum))
                {
                    Status = statusEnum;
                }
            }
            catch (Exception)
            {
                Status = CalendarItemStatus.None;
            }                
        }

        /// <summary>
        /// The colour is taken from the app resources by type. The six task types are coloured by
        /// status: overdue is dark red, closed or unsupported is light gray, and anything else is
        /// dark blue. Approved, Unapproved, ReadyToDistribute and any unlisted type keep the
        /// current Color. Color raises no notification, so callers rerun this after changing the
        /// type or the status.
        /// </summary>
        public void SetColor()
        {
            switch (CalendarType)
            {
                case CalendarItemType.Event:
                    Color = (Color)ZennoVexApp.Current.Resources[ColorStyle.YellowColor];
                    break;

                case CalendarItemType.Quick:
                    Color = (Color)ZennoVexApp.Current.Resources[ColorStyle.BlueLightColor];
                    break;

                case CalendarItemType.StoreVisit:
                    Color = (Color)ZennoVexApp.Current.Resources[ColorStyle.PurpleColor];
                    break;

                case CalendarItemType.Distributed:
                case CalendarItemType.CommunicationCorporate:
                case CalendarItemType.Corporate:
                case CalendarItemType.CommunicationDistributed:
                case CalendarItemType.StoreVisitCorporate:
                case CalendarItemType.StoreVisitDistributed:
                    if(Status == CalendarItemStatus.Overdue)
                        Color = (Color)ZennoVexApp.Current.Resources[ColorStyle.RedDarkColor];
                    else if(Status == CalendarItemStatus.Closed || Status == CalendarItemStatus.Unsupported)
                        Color = (Color)ZennoVexApp.Current.Resources[ColorStyle.GrayLightColor];
                    else 
                        Color = (Color)ZennoVexApp.Current.Resources[ColorStyle.BlueDarkColor];
                    break;                    

                case CalendarItemType.Approved:
                case CalendarItemType.Unapproved:
                case CalendarItemType.ReadyToDistribute:
                    break;
            }
        }

        public void UpdateExtData()
        {
            // Only calendar days are compared. Example: 09:00 to 17:00 on one day gives a single
            // date, while an end on the next day gives "start - end".
            if (StartDate.Date.Equals(EndDate.Date))
                DateRange = StartDate.ToDateTimeFormat(DateTimeFormatType.DateFormat);
            else
                DateRange = $"{StartDate.ToDateTimeFormat(DateTimeFormatType.DateFormat)} - {EndDate.ToDateTimeFormat(DateTimeFormatType.DateFormat)}";
            
            // Types not covered by this chain, such as Approved, keep their previous IconSource,
            // which starts as an empty string.
            if (CalendarType == CalendarItemType.Event)
                IconSource = "status_event.png";
            else if (CalendarType == CalendarItemType.Quick)
            {
                // Quick items treat only Complete as completed; Closed falls through to the open
                // icon here.
                if (Status == CalendarItemStatus.Overdue)
                    IconSource = "status_overdue.png";
                else if (Status == CalendarItemStatus.Complete)
                    IconSource = "status_completed.png";
                else
                    IconSource = "status_open.png";
            }
            else if (CalendarType == CalendarItemType.StoreVisit)
                IconSource = "status_store_visit.png";
            else if (CalendarType == CalendarItemType.Distributed || 
                      CalendarType == CalendarItemType.Corporate ||  
                      CalendarType == CalendarItemType.CommunicationCorporate ||
                      CalendarType == CalendarItemType.CommunicationDistributed ||
                      CalendarType == CalendarItemType.StoreVisitCorporate || CalendarType == CalendarItemType.StoreVisitDistributed)
            {
                // For task types, Closed, Complete and Unsupported all share the completed icon.
                if (Status == CalendarItemStatus.Overdue)
                    IconSource = "status_overdue.png";
                else if (Status == CalendarItemStatus.Closed)
                    IconSource = "status_completed.png";
                else if (Status == CalendarItemStatus.Complete)
                    IconSource = "status_completed.png";
                else if (Status == CalendarItemStatus.Unsupported)
                    IconSource = "status_completed.png";
                else
                    IconSource = "status_open.png";
            }
            
            if (CalendarType == CalendarItemType.Distributed || CalendarType == CalendarItemType.Corporate)
            {
                // A null scope counts as 0, so null and 0 both mark a location task and any other
                // value marks an individual task. Only Distributed and Corporate are split this
                // way; Event and StoreVisit leave the task-type fields unchanged.
                if (DistributionScope.GetValueOrDefault() == 0L)
                {
                    TaskTypeIcon = "list_icon_location_task.png";
                    TaskTypeName = AppStrings.LocationTask;
                }
                else
                {
                    TaskTypeIcon = "list_icon_indivdual_task.png";
                    TaskTypeName = AppStrings.IndividualTask;
                }
            }
            else if (CalendarType == CalendarItemType.Quick)
            {
                TaskTypeIcon = "list_icon_quick_task.png";
                TaskTypeName = AppStrings.QuickTask;
            }
            else if (CalendarType == CalendarItemType.CommunicationCorporate ||
                      CalendarType == CalendarItemType.CommunicationDistributed)
            {
                TaskTypeIcon = "list_icon_communication_task.png";
                TaskTypeName = AppStrings.CommunicationTask;
            }
            else if (CalendarType == CalendarItemType.StoreVisitCorporate ||
                      CalendarType == CalendarItemType.StoreVisitDistributed)
            {
                TaskTypeIcon = "list_icon_store_visit_task.png";
                TaskTypeName = AppStrings.StoreVisitTask;
            }
        }

        #region Props

        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string Title { get; set; }
        public Color Color { get; set; }
        public bool IsAllDay { get; set; }
        public string Detail { get; set; }
        public string CalendarDataId { get; set; }
        public long? DistributionScope { get; set; }
        public string ParentDataId { get; set; }
        public bool IsParent { get; set; }
        public User Creator { get; set; }
        public CalendarItemType CalendarType { get; set; }
        public CalendarItemStatus Status { get; set; }

        public DateTime SelectedDate { get; set; }

        /// <summary>
        /// Filled by UpdateExtData; no notification is raised.
        /// </summary>
        public string DateRange { get; set; }

        public string IconSource
        {
            get
            {
                return _iconSource;
            }
            set
            {
                _iconSource = value;
                OnPropertyChanged(nameof(IconSource));
            }
        }

        public string TaskTypeIcon { get; set; }
        public string TaskTypeName { get; set; }

        #region IDeferrableVm

        private IList<string> _deferredActionIds;

        /// <summary>
        /// A null list and an empty list both read as no deferred actions.
        /// </summary>
        public bool HasDeferredActions => (DeferredActionIds?.Any()).GetValueOrDefault();

        public IList<string> DeferredActionIds
        {
            get => _deferredActionIds;
            set
            {
                _deferredActionIds = value;
                OnPropertyChanged(nameof(DeferredActionIds));
                OnPropertyChanged(nameof(HasDeferredActions));
            }
        }

        /// <summary>
        /// This is get-only with no initializer, and neither constructor assigns it, so it reads
        /// false.
        /// </summary>
        public bool IsLocal { get; }

        public bool CorporateTreatedAsDistributedTask { get; set; }

        #endregion

        #endregion
    }
}
