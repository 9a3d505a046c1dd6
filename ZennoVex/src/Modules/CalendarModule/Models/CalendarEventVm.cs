/*
 * A bindable calendar event model in which each backed property stores its field and calls
 * OnPropertyChanged for itself. Setters that feed a derived text property also raise that derived
 * name. RolesText, LocationsText, DepartmentsText and EventDateRange keep no state of their own;
 * they are recomputed from the stored values on every read. When the source value is blank they
 * fall back to AppStrings placeholders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using ZennoVex.Resources;

namespace ZennoVex.Modules.CalendarModule.Models
{
    public class CalendarEventVm : IdVm
    {
        public string Title
        {
            get => _title;
            set { _title = value; OnPropertyChanged(nameof(Title)); }
        }
        public string Detail
        {
            get => _detail;
            set { _detail = value; OnPropertyChanged(nameof(Detail)); }
        }
        public string Roles
        {
            get => _roles;
            set 
            { 
                _roles = value; 
                OnPropertyChanged(nameof(Roles));
                // RolesText has no setter, so raising its name here is what tells listeners to
                // read the derived text again.
                OnPropertyChanged(nameof(RolesText));
            }
        }
        public string RolesText
        {
            get
            {
                // Null, empty and whitespace-only Roles all fall back to AllRoles; for example, "
                // " shows AllRoles.
                if(string.IsNullOrWhiteSpace(Roles))
                {
                    return AppStrings.AllRoles;
                }
                return Roles;
            }
        }
        public IList<LocationVm> Locations
        {
            get => _locations;
            set
            {
                _locations = value;
                OnPropertyChanged(nameof(Locations));
                OnPropertyChanged(nameof(LocationsText));
            }
        }
        public string LocationsText
        {
            get
            {
                // Only a null list shows AllLocations; an empty list joins to an empty string, and
                // names "A" and "B" give "A / B". Changing the list in place raises nothing,
                // because only assigning Locations notifies.
                if (Locations == null)
                {
                    return AppStrings.AllLocations;
                }
                return string.Join(" / ", Locations.Select(x => x.Name));
            }
        }

        public string Department
        {
            get => _department;
            set { _department = value;
                  OnPropertyChanged(nameof(Department));
                  OnPropertyChanged(nameof(DepartmentsText));
            }
        }

        public string DepartmentsText
        {
            get
            {
                // This uses IsNullOrEmpty, not IsNullOrWhiteSpace, so a Department of " " is
                // returned as is rather than replaced by None.
                if(!string.IsNullOrEmpty(Department))
                {
                    return Department;
                }
                return AppStrings.None;
            }
        }

        public DateTime StartDate
        {
            get => _startDate;
            set { _startDate = value; OnPropertyChanged(nameof(StartDate)); OnPropertyChanged(nameof(EventDateRange)); }
        }
        public DateTime EndDate
        {
            get => _endDate;
            set { _endDate = value; OnPropertyChanged(nameof(EndDate)); OnPropertyChanged(nameof(EventDateRange)); }
        }

        public string EventDateRange
        {
            get
            {
                // Only calendar days are compared, so 09:00 to 17:00 on one day shows a single
                // date, while any span that crosses midnight shows "start - end".
                if (StartDate.Date != EndDate.Date)
                {
                    return StartDate.Date.ToDateTimeFormat(DateTimeFormatType.DateFormat) + " - " + EndDate.Date.ToDateTimeFormat(DateTimeFormatType.DateFormat);
                }
                return StartDate.Date.ToDateTimeFormat(DateTimeFormatType.DateFormat);
            }
        }

        public DateTime CreatedDate
        {
            get => _createdDate;
            set { _createdDate = value; OnPropertyChanged(nameof(CreatedDate)); }
        }

        public string UniqueGuid { get; set; }


        private IList<LocationVm> _locations;

        private string _title = string.Empty;
        private string _detail = string.Empty;
        private string _roles = string.Empty;

        private string _department = string.Empty;

        /// <summary>
        /// Both dates default to DateTime.MinValue, so an event whose dates were never set reports
        /// a single-date range.
        /// </summary>
        private DateTime _startDate;
        private DateTime _endDate;

        private DateTime _createdDate;
    }
}
