/*
 * Holds the filter and sort choices for the store visit list, plus paging values. The choices are
 * conductor, role, location, visit type, schedule date range, role flags and completion flags.
 * Each choice raises only its own change event when set, and none resets another.
 * SheduleDateFilterItem wraps one ScheduledDateFilterVm with a display name, so date ranges can
 * appear in INameDataVm selector lists.
 */
using Newtonsoft.Json;
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using ZennoVex.Resources;
using ZennoVex.ViewModels.Popups.Selectors.Models;

namespace ZennoVex.Models.StoreVisits
{
    public class StoreVisitsDisplayingOptionsVm : BaseVm
    {
        private bool _onlyMyVisits;

        public bool OnlyMyVisits
        {
            get { return _onlyMyVisits; }
            set
            {
                _onlyMyVisits = value;
                OnPropertyChanged();
            }
        }

        private UserVm _conductor;
        public UserVm Conductor
        {
            get { return _conductor; }
            set
            {
                _conductor = value;
                OnPropertyChanged();
            }
        }

        private RoleVm _conductorRole;
        public RoleVm ConductorRole
        {
            get { return _conductorRole; }
            set
            {
                _conductorRole = value;
                OnPropertyChanged();
            }
        }

        private LocationVm _location;
        public LocationVm Location
        {
            get { return _location; }
            set
            {
                _location = value;
                OnPropertyChanged();
            }
        }

        private StoreVisitTypeVm _visitType;
        public StoreVisitTypeVm VisitType
        {
            get { return _visitType; }
            set
            {
                _visitType = value;
                OnPropertyChanged();
            }
        }

        private bool _onlyCompleted;

        public bool OnlyCompleted
        {
            get { return _onlyCompleted; }
            set
            {
                _onlyCompleted = value;
                OnPropertyChanged();
            }
        }

        private bool _includeSelfVisits;

        public bool IncludeSelfVisits
        {
            get { return _includeSelfVisits; }
            set
            {
                _includeSelfVisits = value;
                OnPropertyChanged();
            }
        }

        private ScheduledDateFilterVm _scheduledDateFilter;

        public ScheduledDateFilterVm ScheduledDateFilter
        {
            get { return _scheduledDateFilter; }
            set
            {
                _scheduledDateFilter = value;
                OnPropertyChanged();
            }
        }

        private SortingVm<StoreVisitSortTypeVm> _sorting;
        public SortingVm<StoreVisitSortTypeVm> Sorting
        {
            get { return _sorting; }
            set { _sorting = value; OnPropertyChanged(); }
        }

        private bool _iAmReceiver;
        public bool IAmReceiver
        {
            get { return _iAmReceiver; }
            set { _iAmReceiver = value; OnPropertyChanged(); }
        }

        private bool _iAmCreator;
        public bool IAmCreator
        {
            get { return _iAmCreator; }
            set { _iAmCreator = value; OnPropertyChanged(); }
        }

        #region Paging internal
        /// <summary>
        /// Paging offset and page size are stored without change notification, so updating them
        /// never refreshes bound views.
        /// </summary>
        public int Skip { get; set; }

        public int Take { get; set; }
        #endregion
    }

    public class SheduleDateFilterItem : INameDataVm
    {
        public SheduleDateFilterItem(ScheduledDateFilterVm filter)
        {
            // The display name is computed once here. Name and Filter are get-only, so the item
            // never changes after construction.
            Name = filter.ToMultilingualString();
            Filter = filter;
        }

        public string Name { get; }

        public ScheduledDateFilterVm Filter { get; }

    }
}
