/*
 * Drives a popup for picking locations: it loads the user's locations once into a source list,
 * filters them into the shown list by a case-insensitive substring search, and collects picks in a
 * chosen list. In multi-select mode each tap appends to the chosen list, and Save hands a
 * FilterLocation with that list and two flags to the update callback, then closes. In
 * single-select mode a tap sends the location straight to the callback and closes. Tagging a
 * chosen item toggles its selection and shows or hides a remove panel through two async hooks
 * supplied from outside. Remove drops every selected chosen item and hides the panel.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Resources;
using ZennoVex.ViewModels.BaseViewModels;
using System.Collections.Generic;
using ZennoVex.Modules.LocationModule.Models;
using ZennoVex.Modules.LocationModule;
using Splat;
using Xamarin.Forms;
using ItemTappedEventArgs = Xamarin.Forms.ItemTappedEventArgs;

namespace ZennoVex.ViewModels.Popups.Location
{
    public class LocationPopupViewModel : BaseViewModel
    {
        /// <summary>
        /// Resolved from the Splat locator on every access, not cached.
        /// </summary>
        private ILocationModule LocationModule => Locator.Current.GetService<ILocationModule>();

        private ObservableCollection<LocationVm> _locationList = new ObservableCollection<LocationVm>();

        public ObservableCollection<LocationVm> LocationList
        {
            get => _locationList;
            set
            {
                _locationList = value;
                OnPropertyChanged(nameof(LocationList));
            }
        }

        private bool _isLocationListEmpty;

        public bool IsLocationListEmpty
        {
            get => _isLocationListEmpty;
            set
            {
                _isLocationListEmpty = value;
                OnPropertyChanged(nameof(IsLocationListEmpty));
            }
        }

        /// <summary>
        /// The initializer sets only the field, so the Save and Cancel button flags keep their
        /// base-class values until the setter runs.
        /// </summary>
        private bool _isMultiSelector = true;

        public bool IsMultiSelector
        {
            get => _isMultiSelector;
            set
            {
                _isMultiSelector = value;
                // Multi-select shows Save and hides Cancel; single-select does the reverse.
                IsSaveBtnVisible = _isMultiSelector;
                IsCancelBtnVisible = !_isMultiSelector;
                OnPropertyChanged(nameof(IsMultiSelector));
            }
        }

        private ObservableCollection<LocationVm> _chosenLocationList = new ObservableCollection<LocationVm>();

        public ObservableCollection<LocationVm> ChosenLocationList
        {
            get => _chosenLocationList;
            set
            {
                _chosenLocationList = value;
                OnPropertyChanged(nameof(ChosenLocationList));
            }
        }

        private bool _isReportingLocationVisible;

        public bool IsReportingLocationVisible
        {
            get => _isReportingLocationVisible;
            set
            {
                _isReportingLocationVisible = value;
                OnPropertyChanged(nameof(IsReportingLocationVisible));
            }
        }

        private bool _isReportingLocation = true;

        public bool IsReportingLocation
        {
            get => _isReportingLocation;
            set
            {
                _isReportingLocation = value;
                OnPropertyChanged(nameof(IsReportingLocation));
            }
        }

        private bool _isLocationWithoutFilesVisible;

        public bool IsLocationWithoutFilesVisible
        {
            get => _isLocationWithoutFilesVisible;
            set
            {
                _isLocationWithoutFilesVisible = value;
                OnPropertyChanged(nameof(IsLocationWithoutFilesVisible));
            }
        }

        private string _locationWithoutFilesText = string.Empty;

        public string LocationWithoutFilesText
        {
            get => _locationWithoutFilesText;
            set
            {
                _locationWithoutFilesText = value;
                OnPropertyChanged(nameof(LocationWithoutFilesText));
            }
        }

        private bool _isLocationWithoutFiles = true;

        public bool IsLocationWithoutFiles
        {
            get => _isLocationWithoutFiles;
            set
            {
                _isLocationWithoutFiles = value;
                OnPropertyChanged(nameof(IsLocationWithoutFiles));
            }
        }

        private string _searchTerm = string.Empty;

        public string SearchTerm
        {
            get => _searchTerm;
            // Every assignment rebuilds the shown list, even when the value is unchanged, and it
            // does so before the change notification.
            set
            {
                _searchTerm = value;
                SearchLocation();
                OnPropertyChanged(nameof(SearchTerm));
            }
        }

        private bool _isLocationRemovePopupVisible;

        public bool IsLocationRemovePopupVisible
        {
            get => _isLocationRemovePopupVisible;
            set
            {
                _isLocationRemovePopupVisible = value;
                OnPropertyChanged(nameof(IsLocationRemovePopupVisible));
            }
        }

        /// <summary>
        /// Each getter builds a new command object on every read.
        /// </summary>
        public ICommand LocationTagCommand => new LockedCommand(LocationTag);
        public ICommand LocationSelectCommand => new LockedCommand(LocationSelect);
        public ICommand LocationRemoveCommand => new LockedCommand(LocationRemove);
        public ICommand ToggleLocationRemovePopupCommand => new LockedCommand(ToggleLocationRemovePopup);

        /// <summary>
        /// Optional hooks awaited when the remove panel is shown or hidden; a null hook is skipped.
        /// Dispose clears both so this object keeps no reference to their targets.
        /// </summary>
        public Func<Task> OnShowLocationRemovePopup;
        public Func<Task> OnHideLocationRemovePopup;

        /// <summary>
        /// Full unfiltered result of the last successful load; searching before a load yields an
        /// empty list.
        /// </summary>
        private List<LocationVm> _locationSource = new List<LocationVm>();

        public LocationPopupViewModel()
        {
            SaveBtnText = AppStrings.Done;
        }

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);
            if (navigationData is FilterLocation filterLocation)
            {
                // Copies into a new collection, so adds and removes here leave the caller's
                // collection alone, though the items are shared.
                ChosenLocationList = new ObservableCollection<LocationVm>(filterLocation.LocationList);
                IsReportingLocation = filterLocation.IsReportingLocation;
                IsLocationWithoutFiles = filterLocation.IsLocationWithoutFiles;
            }
        }

        public override void Dispose()
        {
            OnShowLocationRemovePopup = null;
            OnHideLocationRemovePopup = null;
            base.Dispose();
        }

        public override async Task LoadData()
        {
            await base.LoadData();

            try
            {
                IsLoading = true;
                var locationList = await LocationModule.GetUserLocations(true, false, true);
                // A null or empty result sets the empty flag and leaves the previous source list
                // in place.
                if (locationList != null && locationList.Count > 0)
                {
                    _locationSource = new List<LocationVm>(locationList);
                    // UI-bound properties are set on the main thread. IsLoading stays true until
                    // this runs, so Save is ignored until the list is shown.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        LocationList = new ObservableCollection<LocationVm>(_locationSource);
                        IsLoading = false;
                        IsLocationListEmpty = LocationList.Count == 0;
                        // Raised so bindings read the save button colour again.
                        OnPropertyChanged(nameof(SaveBtnColor));
                    });
                }
                else
                {
                    IsLoading = false;
                    IsLocationListEmpty = true;
                }
            }
            catch
            {
                // Any exception is swallowed; only the loading flag is cleared, and the lists keep
                // their previous state.
                IsLoading = false;
            }
        }

        public override async Task Save()
        {
            if (IsLoading) return;
            // With no chosen locations an alert is shown and the popup stays open.
            if (ChosenLocationList.Count == 0)
            {
                await UserDialogs.Instance.AlertAsync(AppStrings.EmptyLocationMessage, AppStrings.Error, AppStrings.OK);
                return;
            }

            // The new collection is a snapshot, so later edits to the chosen list don't change the
            // data passed on.
            var data = new FilterLocation
            {
                LocationList = new ObservableCollection<LocationVm>(_chosenLocationList),
                IsLocationWithoutFiles = _isLocationWithoutFiles,
                IsReportingLocation = _isReportingLocation
            };

            OnUpdateCallback?.Invoke(data);
            await NavigationService.CloseAsync(this);
        }

        public override bool IsSaveBtnAvailable()
        {
            return ChosenLocationList.Count > 0;
        }

        private void SearchLocation()
        {
            if (!string.IsNullOrEmpty(_searchTerm))
            {
                // Case-insensitive substring match; for example, the term "nor" matches both
                // "North Hub" and "Honor".
                var searchList = _locationSource.Where(i => i.Name.IndexOf(_searchTerm, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
                LocationList = new ObservableCollection<LocationVm>(searchList);
            }
            else
            {
                LocationList = new ObservableCollection<LocationVm>(_locationSource);
            }

            IsLocationListEmpty = LocationList.Count == 0;
        }

        private async Task LocationTag(object param)
        {
            // Clears IsSelected on every other chosen item, toggles the tapped one, then toggles
            // the panel whether or not the item ends up selected. Trace: with the panel hidden,
            // tapping A selects A and shows the panel. Tapping B next selects B, but hiding the
            // panel then clears B as well.
            if (!(param is LocationVm location))
                return;
            foreach (var item in ChosenLocationList)
            {
                if (item.Equals(location) == false)
                {
                    item.IsSelected = false;
                }
            }
            
            location.IsSelected = !location.IsSelected;
            await ToggleLocationRemovePopup();
        }

        private async Task ToggleLocationRemovePopup()
        {
            if (!IsLocationRemovePopupVisible)
            {
                await ShowAssignRemovePopup();
            }
            else
            {
                await HideAssignRemovePopup();
            }
        }
        
        private async Task ShowAssignRemovePopup()
        {
            IsLocationRemovePopupVisible = true;

            // The null-conditional call gives a null task when no hook is set, so the await is
            // guarded.
            var showTask = OnShowLocationRemovePopup?.Invoke();
            if (showTask != null)
                await showTask;
        }

        private async Task HideAssignRemovePopup()
        {
            // The view's hide hook finishes before the flag and the selections are cleared.
            var hideTask = OnHideLocationRemovePopup?.Invoke();
            if (hideTask != null)
                await hideTask;

            IsLocationRemovePopupVisible = false;

            foreach (var item in ChosenLocationList)
            {
                item.IsSelected = false;
            }
        }

        /// <summary>
        /// In multi-select a location already chosen (same Id) is ignored. In single-select the
        /// tapped location is passed to the update callback and the popup closes.
        /// </summary>
        private async void LocationSelect(object param)
        {
            // A null argument returns early; an argument of any other type makes the cast throw.
            if (!(((ItemTappedEventArgs)param)?.Item is LocationVm location))
                return;
            if (IsMultiSelector && ChosenLocationList.FirstOrDefault(x => x.Id == location.Id) != null)
                return;

            // Clearing the term refilters the shown list back to the full source.
            SearchTerm = string.Empty;
            if (IsMultiSelector)
            {
                ChosenLocationList.Add(location);
            }
            else
            {
                OnUpdateCallback?.Invoke(location);
                await NavigationService.CloseAsync(this);
            }
            
            OnPropertyChanged(nameof(SaveBtnColor));
        }

        private async Task LocationRemove()
        {
            // ToList takes a snapshot first, because removing from the collection while
            // enumerating it would throw.
            foreach (var item in ChosenLocationList.Where(x => x.IsSelected).ToList())
            {
                item.IsSelected = false;
                ChosenLocationList.Remove(item);
            }

            await HideAssignRemovePopup();
            OnPropertyChanged(nameof(SaveBtnColor));
        }
    }
}
