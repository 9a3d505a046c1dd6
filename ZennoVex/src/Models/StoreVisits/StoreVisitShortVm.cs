/*
 * Summary of one store visit for list display: form, conductor and location names, status, score,
 * progress, schedule dates and ids. Score visibility is derived from a flag and from the score
 * itself. The Detail line depends on whether the item is shown on the all-visits tab. Changing
 * IsLocal or IsAllVisitsTab raises a change event for every property, which is how Detail and the
 * other computed values are refreshed. Grouping uses GroupKey and GroupName values that are only
 * stored here.
 */
using System;
using System.Collections.Generic;
using Splat;
using ZennoVex.Controls.SfListViewExtension;
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.StoreVisits;
using ZennoVex.Services.App.Services.UserProfiles;
using System.Linq;

namespace ZennoVex.Models.StoreVisits
{
    public class StoreVisitShortVm : IdVm, IStatusConvertible, IGroupVm
    {
        private string _customFormName;
        public string CustomFormName
        {
            get => _customFormName;
            set { _customFormName = value; OnPropertyChanged(); }
        }

        private string _conductorName;
        public string ConductorName
        {
            get => _conductorName;
            set { _conductorName = value; OnPropertyChanged(); }
        }

        private string _locationName;
        public string LocationName
        {
            get => _locationName;
            set { _locationName = value; OnPropertyChanged(); }
        }

        public AssigneeType ReceiverType { get; set; }

        public AssigneeType ConductorType { get; set; }

        private UiStoreVisitStatus _status;

        public UiStoreVisitStatus Status
        {
            get { return _status; }
            set { _status = value; OnPropertyChanged(); }
        }

        private bool _hasAverageScore;
        public bool HasAverageScore
        {
            // A null score counts as 0, so the explicit flag decides alone until a positive score
            // is set.
            get { return _hasAverageScore || AverageScore.GetValueOrDefault() > 0; }
            set
            {
                _hasAverageScore = value;
                OnPropertyChanged();
            }
        }

        private double? _averageScore;
        public double? AverageScore
        {
            get => _averageScore;
            set
            {
                _averageScore = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(HasAverageScore));
            }
        }

        private double _percentComplete;

        public double PercentComplete
        {
            get => _percentComplete;
            set { _percentComplete = value; OnPropertyChanged(); }
        }

        public IList<RoleVm> ConductorRoles { get; set; }

        public IList<RoleVm> ReceiverRoles { get; set; }

        public bool IsPrivateVisit { get; set; }

        public long? LocationId { get; set; }

        public DateTime? ScheduleDate { get; set; }

        public DateTime? ConductedDate { get; set; }

        public long? ReceiverId { get; set; }

        public long? ConductorId { get; set; }

        private bool _isLocal;
        public bool IsLocal
        {
            get { return _isLocal; }
            // Raises change events for all properties rather than one, so any view bound to this
            // item re-reads everything.
            set { _isLocal = value; OnAllPropertiesChanged(); }
        }

        public int GroupKey { get; set; }

        public bool HasDeferredActions => DeferredActionIds?.Any() == true;

        private IList<string> _deferredActionIds;
        public IList<string> DeferredActionIds
        {
            get { return _deferredActionIds; }
            set
            {
                _deferredActionIds = value;
                OnPropertyChanged(nameof(DeferredActionIds));
                OnPropertyChanged(nameof(HasDeferredActions));
            }
        }

        private bool _isAllVisitsTab;
        public bool IsAllVisitsTab
        {
            get { return _isAllVisitsTab; }
            set
            {
                _isAllVisitsTab = value;
                OnAllPropertiesChanged();
            }
        }

        public string Detail
        {
            get
            {
                if (IsAllVisitsTab)
                {
                    // Completed visits show the conducted date; every other status shows the
                    // scheduled date. Both dates are nullable and are formatted through
                    // ToDateTimeFormat.
                    string dateText = Status == UiStoreVisitStatus.Completed ?
                        $"{AppStrings.Conducted_Colon} {ConductedDate.ToDateTimeFormat(DateTimeFormatType.DateFormat)}" : $"{AppStrings.Scheduled_Colon} {ScheduleDate.ToDateTimeFormat(DateTimeFormatType.DateFormat)}";
                    // On the all-visits tab the date text and the location are joined with a tab
                    // character. Other tabs show only the location.
                    return $"{dateText}\t {AppStrings.Location_Colon} {LocationName}";
                }
                else
                {
                    return $"{AppStrings.Location_Colon} {LocationName}";
                }
            }

        }

        public string GroupName { get; set; } = string.Empty;

        /// <summary>
        /// Resolved through Splat's Locator.Current on every read; nothing is cached.
        /// </summary>
        private IUserProfileService UserProfileService => Locator.Current.GetService<IUserProfileService>();
    }
}
