/*
 * Holds the filter state for a location list as a bindable view model: the locations to show plus
 * two on/off switches. Each setter stores the new value and then raises a change notification
 * through the base class, so any bound view updates.
 */
using System.Collections.ObjectModel;
using ZennoVex.Models.Common;

namespace ZennoVex.Modules.LocationModule.Models
{
    public class FilterLocation : BaseVm
    {
        #region Fields

        private ObservableCollection<LocationVm> _locationList = new ObservableCollection<LocationVm>();
        /// <summary>
        /// Starts as true, so reporting locations are included until the user turns the switch off.
        /// </summary>
        private bool _isReportingLocation = true;
        private bool _isLocationWithoutFiles;

        #endregion

        #region Property

        public ObservableCollection<LocationVm> LocationList
        {
            get => _locationList;
            set
            {
                // Only replacing the whole collection raises a notification here; adding or
                // removing items is reported by the ObservableCollection itself.
                _locationList = value;
                OnPropertyChanged(nameof(LocationList));
            }
        }

        public bool IsReportingLocation
        {
            get => _isReportingLocation;
            set
            {
                _isReportingLocation = value;
                OnPropertyChanged(nameof(IsReportingLocation));
            }
        }

        public bool IsLocationWithoutFiles
        {
            get => _isLocationWithoutFiles;
            set
            {
                _isLocationWithoutFiles = value;
                OnPropertyChanged(nameof(IsLocationWithoutFiles));
            }
        }
        #endregion
    }
}
