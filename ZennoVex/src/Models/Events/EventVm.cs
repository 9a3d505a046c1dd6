/*
 * Holds an event being viewed or edited: title, details, dates, department, creating location,
 * target locations, chosen and notified roles, translations and attachments. The role pickers work
 * with RoleVm objects. The id lists RolesIds and NotificationRolesIds and the numeric
 * NotificationStatus are derived from them only when PrepareViewModel runs, so that call must
 * follow any role or notification change before those values are read. Some properties raise
 * change notification on assignment; the rest are plain auto-properties.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Services.App.Models;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Models.Events
{
    public class EventVm : Common.IdVm, IAttachmentsOwner
    {
        #region fields

        private string _title = string.Empty;
        private string _departmentStr = string.Empty;
        /// <summary>
        /// Starts at 0 rather than null, so a new event reports location id 0 until a value is
        /// assigned.
        /// </summary>
        private long? _createdByLocationId = 0;
        private string _createdByLocationName = string.Empty;
        /// <summary>
        /// Both role collections start empty, so PrepareIdsCollections can iterate them unless a
        /// setter later assigns null.
        /// </summary>
        private ObservableCollection<RoleVm> _chosenRoles = new ObservableList<RoleVm>();
        private ObservableCollection<RoleVm> _notificationRoles = new ObservableList<RoleVm>();
        private ObservableCollection<LocationVm> _locations = new ObservableCollection<LocationVm>();
        #endregion

        #region properties

        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        public string ContainerEntityId { get; set; }

        public string Detail { get; set; }

        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }
        
        public string Color { get; set; } = string.Empty;

        public string DepartmentStr
        {
            get => _departmentStr;
            set
            {
                _departmentStr = value;
                OnPropertyChanged(nameof(DepartmentStr));
            }
        }

        public string LocationsStr { get; set; }

        public string MultilingualStatus { get; set; }

        public ObservableCollection<long> RolesIds { get; set; } = new ObservableCollection<long>();

        public long? CreatedByLocationId
        {
            get => _createdByLocationId;
            set
            {
                _createdByLocationId = value;
                OnPropertyChanged(nameof(CreatedByLocationId));
            }
        }

        public string CreatedByLocationName
        {
            get => _createdByLocationName;
            set
            {
                _createdByLocationName = value;
                OnPropertyChanged(nameof(CreatedByLocationName));
            }
        }

        public string PrimaryLanguageIsoCode { get; set; }

        /// <summary>
        /// Replacing the collection raises ChosenRoles; adding or removing roles in place is
        /// reported only by the collection's own events.
        /// </summary>
        public ObservableCollection<RoleVm> ChosenRoles
        {
            get => this._chosenRoles;
            set
            {
                this._chosenRoles = value;
                OnPropertyChanged(nameof(ChosenRoles));
            }
        }

        public ObservableCollection<long> NotificationRolesIds { get; set; } = new ObservableCollection<long>();

        public ObservableCollection<RoleVm> NotificationRoles
        {
            get => this._notificationRoles;
            set
            {
                this._notificationRoles = value;
                OnPropertyChanged(nameof(NotificationRoles));
            }
        }

        public bool IncludeReportingLocations
        {
            get
            {
                return _includeReportingLocations;
            }
            set
            {
                _includeReportingLocations = value;
                OnPropertyChanged(nameof(IncludeReportingLocations));
            }
        }
        
        public IList<object> Languages { get; set; }

        public string Department { get; set; } = string.Empty;

        public IDictionary<string, object> Translation { get; set; }

        public bool SendNotificationToRoles
        {
            get
            {
                return _sendNotificationToRoles;
            }
            set
            {
                _sendNotificationToRoles = value;
                OnPropertyChanged(nameof(SendNotificationToRoles));
            }
        }

        public ObservableCollection<LocationVm> Locations
        {
            get => _locations;
            set
            {
                _locations = value;
                OnPropertyChanged(nameof(Locations));
            }
        }
        

        public long NotificationStatus { get; set; }

        public string UniqueGuid { get; set; }

        public int? Priority { get; set; }

        /// <summary>
        /// Has no initializer, so Attachments stays null until it is assigned.
        /// </summary>
        public IList<AttachmentVm> Attachments { get; set; }
        #endregion

        #region private properties

        private bool _includeReportingLocations;

        private bool _sendNotificationToRoles;

        #endregion

        #region constructors

        public EventVm()
        {
        }

        #endregion

        #region methods

        /// <summary>
        /// Maps the notification flag first and then rebuilds the id lists. The two steps are
        /// independent, and repeating the call gives the same result.
        /// </summary>
        public void PrepareViewModel()
        {
            this.PrepareNotification();
            this.PrepareIdsCollections();
        }

        private void PrepareNotification()
        {
            // The flag becomes 1 when notifications go to roles and 0 otherwise.
            NotificationStatus = SendNotificationToRoles ? 1 : 0;
        }

        private void PrepareIdsCollections()
        {
            // Clearing first stops repeated calls from duplicating ids. Afterwards each list holds
            // the Ids of its role collection in the same order; for example, chosen roles with Ids
            // 4 and 9 yield RolesIds 4, 9.
            RolesIds.Clear();
            NotificationRolesIds.Clear();

            foreach (var role in ChosenRoles)
                RolesIds.Add(role.Id);

            foreach (var role in NotificationRoles)
                NotificationRolesIds.Add(role.Id);
        }
        #endregion
    }
}
