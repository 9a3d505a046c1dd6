/*
 * Lets the user edit the ticket list filter for the active ticket group and saves it back to the
 * ticket service. Initialize maps the stored filter options into a view-model copy, builds the
 * status list, loads support groups, and then UpdateValues marks the current status and fills the
 * summary titles. The location list is loaded only for the location ticket group, and only when
 * the user has permission to change locations. Status taps and the location and support group
 * selector popups write into TicketFilterOptions and refresh their titles. Nothing is stored until
 * UpdateFilter saves and closes the page, while ResetFilter swaps in the service's reset options.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using AutoMapper;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Models.Tickets;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tickets;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.Tickets;
using ZennoVex.Templates.Panels;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Popups.Selectors;
using ZennoVex.ViewModels.Popups.Selectors.DataProvider;
using Xamarin.Forms;
using MarkedNameItemVm = ZennoVex.ViewModels.Popups.Selectors.Models.MarkedNameItemVm;

namespace ZennoVex.ViewModels.Tickets.TicketFilter
{
    public class TicketFilterViewModel : BaseViewModel
    {
        /// <summary>
        /// Services are resolved once from the Splat locator when the view model is constructed.
        /// </summary>
        private ITicketService TicketService = Locator.Current.GetService<ITicketService>();

        private ILocationService LocationService = Locator.Current.GetService<ILocationService>();
        private ISupportGroupService SupportGroupService = Locator.Current.GetService<ISupportGroupService>();

        /// <summary>
        /// Working copy of the filter that every edit writes into. Initialize and ResetFilter
        /// replace it, and SaveFilter maps it back to the service model.
        /// </summary>
        private TicketsFilterOptionsVm _ticketFilterOptions = new TicketsFilterOptionsVm();
        public TicketsFilterOptionsVm TicketFilterOptions
        {
            get => _ticketFilterOptions;
            set
            {
                _ticketFilterOptions = value;
                OnPropertyChanged();
            }
        }

        private ObservableCollection<MarkedNameItemVm> _statusItems = new ObservableCollection<MarkedNameItemVm>();
        public ObservableCollection<MarkedNameItemVm> StatusItems
        {
            get => _statusItems;
            set
            {
                _statusItems = value;
                OnPropertyChanged();
            }
        }

        private string _statusValueTitle = string.Empty;
        public string StatusValueTitle
        {
            get => _statusValueTitle;
            set
            {
                _statusValueTitle = value;
                OnPropertyChanged();
            }
        }

        private bool _isStatusExpanded;
        public bool IsStatusExpanded
        {
            get => _isStatusExpanded;

            set
            {
                _isStatusExpanded = value;
                OnPropertyChanged();
            }
        }

        private bool _isLocationTicketGroup = false;
        public bool IsLocationTicketGroup
        {
            get => _isLocationTicketGroup;
            set
            {
                _isLocationTicketGroup = value;
                OnPropertyChanged();
            }
        }

        private bool _isLocationAvailable = false;
        public bool IsLocationAvailable
        {
            get => _isLocationAvailable;
            set
            {
                _isLocationAvailable = value;
                OnPropertyChanged();
            }
        }
        private string _locationValueTitle = string.Empty;
        public string LocationValueTitle
        {
            get => _locationValueTitle;
            set
            {
                _locationValueTitle = value;
                OnPropertyChanged();
            }
        }


        private bool _isIncludeReportingLocations = false;
        public bool IsIncludeReportingLocations
        {
            get => _isIncludeReportingLocations;
            set
            {
                // The toggle is mirrored into the options object so that SaveFilter stores it. The
                // null check covers the case where the options object has been replaced with null.
                _isIncludeReportingLocations = value;
                if (TicketFilterOptions != null)
                {
                    TicketFilterOptions.IsIncludeReportingLocations = _isIncludeReportingLocations;
                }
                OnPropertyChanged();
            }
        }


        private string _supportGroupValueTitle = string.Empty;
        public string SupportGroupValueTitle
        {
            get => _supportGroupValueTitle;
            set
            {
                _supportGroupValueTitle = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Starts true and is recalculated from the loaded list count in InitSupportGroupList.
        /// </summary>
        private bool _isSupportGroupAvailable = true;
        public bool IsSupportGroupAvailable
        {
            get => _isSupportGroupAvailable;
            set
            {
                _isSupportGroupAvailable = value;
                OnPropertyChanged();
            }
        }


        /// <summary>
        /// Cached lists that the selector popups read. A non-empty response replaces the list
        /// instance rather than filling it.
        /// </summary>
        private List<LocationVm> _locationList = new List<LocationVm>();
        private List<SupportGroupVm> _supportGroupList = new List<SupportGroupVm>();

        /// <summary>
        /// Each read of these expression-bodied properties creates a new LockedCommand.
        /// </summary>
        public ICommand ResetFilterCommand => new LockedCommand(ResetFilter);
        public ICommand UpdateFilterCommand => new LockedCommand(UpdateFilter);
        public ICommand StatusSelectCommand => new LockedCommand(StatusSelect);
        public ICommand OpenLocationCommand => new LockedCommand(OpenLocation);
        public ICommand OpenSupportGroupCommand => new LockedCommand(OpenSupportGroupSelector);

        /// <summary>
        /// The order matters here. The options must be mapped first because InitSupportGroupList
        /// reads their Group, and InitStatusList must run before UpdateValues, which marks one of
        /// the status items. IsLoading stays true across all awaits.
        /// </summary>
        public override async void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);
            IsLoading = true;

            TicketFilterOptions = Mapper.Map<TicketsFilterOptions, TicketsFilterOptionsVm>(TicketService.GetFilterOptions(TicketService.ActiveTicketGroup));
            InitStatusList();
            await InitSupportGroupList();
            await UpdateValues();

            IsLoading = false;
        }

        private async Task UpdateValues()
        {
            foreach (MarkedNameItemVm item in StatusItems)
            {
                item.IsMarked = false;
            }
            // The item Ids were built from the same enum ToString in InitStatusList, so they
            // match. If nothing matches, no item is marked and StatusValueTitle becomes empty.
            var selectedStatus = StatusItems.FirstOrDefault(x => x.Id == TicketFilterOptions.RangeStatus.ToString());
            if (selectedStatus != null)
            {
                selectedStatus.IsMarked = true;
            }
            StatusValueTileUpdate();

            // The location section applies only to the MyLocationTickets group.
            IsLocationTicketGroup = TicketFilterOptions.Group == TicketGroup.MyLocationTickets;
            if (IsLocationTicketGroup)
            {
                IsLocationAvailable = PermissionService.HasTicketLocationChangePermission();
                if (IsLocationAvailable)
                {
                    await InitLocationList();

                    // Reassigning through the setter raises a change for the bound toggle and
                    // writes the same value back into the options.
                    IsIncludeReportingLocations = TicketFilterOptions.IsIncludeReportingLocations;
                }
                if (IsLocationTicketGroup)
                {
                    // The location title is filled even when the user lacks permission to change
                    // the location.
                    LocationValueTileUpdate();
                }
            }

            SupportGroupValueTileUpdate();
        }

        private void SaveFilter()
        {
            TicketService.SaveFilterOptions(Mapper.Map<TicketsFilterOptionsVm, TicketsFilterOptions>(TicketFilterOptions));
        }

        private async Task ResetFilter()
        {
            AllExpanded();
            // The reset options come from the service for the active group. IsModified is set on
            // the new copy before the titles and marks are refreshed.
            TicketFilterOptions = Mapper.Map<TicketsFilterOptions, TicketsFilterOptionsVm>(TicketService.ResetFilterOptions(TicketService.ActiveTicketGroup));
            TicketFilterOptions.IsModified = true;
            await UpdateValues();
        }

        private async Task UpdateFilter()
        {
            // The filter is saved before closing, and true is passed to CloseAsync.
            SaveFilter();
            await NavigationService.CloseAsync(this, true);
        }

        private void InitStatusList()
        {
            // The backing collection is changed directly, so the StatusItems setter does not run.
            // The change notification is instead raised on the main thread.
            _statusItems.Clear();
            foreach (TicketRangeStatusVm rangeStatus in TicketFilterOptions.GetRangeStatuses())
            {
                // The Id holds the enum's ToString text, so StatusSelect can convert it back with
                // ConvertToEnum.
                _statusItems.Add(new MarkedNameItemVm { Id = rangeStatus.ToString(), Name = rangeStatus.ToMultilingualString() });
            }
            Device.BeginInvokeOnMainThread(() => { OnPropertyChanged(nameof(StatusItems)); });
        }

        private async Task InitLocationList()
        {
            // A null or empty response leaves the cleared list in place.
            _locationList.Clear();
            IList<Location> response = await LocationService.GetAll();
            if (response != null && response.Count > 0)
            {
                _locationList = Mapper.Map<IList<Location>, List<LocationVm>>(response);
            }
        }

        private async Task InitSupportGroupList()
        {
            _supportGroupList.Clear();
            // The first argument is true only when the group is MySupportGroups.
            IList<SupportGroup> response = await SupportGroupService.GetAll(TicketFilterOptions.Group == TicketGroup.MySupportGroups, true);
            if (response != null && response.Count > 0)
            {
                _supportGroupList = Mapper.Map<IList<SupportGroup>, List<SupportGroupVm>>(response);
            }
            // The support group row is available only when at least one group was loaded.
            IsSupportGroupAvailable = _supportGroupList.Count > 0;
        }

        private void StatusSelect(object param)
        {
            AllExpanded();
            // The tap argument's Context carries the tapped item. If the argument or its Context
            // is null, the method returns without changing anything.
            MarkedNameItemVm  statusItem = (MarkedNameItemVm)((PanelTappedEventArgs)param)?.Context;
            if (statusItem == null)
            {   return;   }
            // Only one status can be selected: all items are unmarked, the tapped item is marked,
            // and its Id is parsed back into the filter's RangeStatus.
            foreach (MarkedNameItemVm item in StatusItems)
            {
                item.IsMarked = false;
            }
            statusItem.IsMarked = true;
            TicketFilterOptions.RangeStatus = statusItem.Id.ConvertToEnum<TicketRangeStatusVm>();
            StatusValueTileUpdate();
        }

        private async Task OpenLocation()
        {
            if (!IsLocationAvailable)
            {
                return;
            }
            AllExpanded();
            // The provider serves the cached _locationList. It passes no extra item, unlike the
            // support group selector.
            await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(new SimpleLocalSearchDataProvider(async (args) => await Task.Run(() => _locationList), null),
                (initVm) =>
                {
                    initVm.BarTitle = AppStrings.FilterLocations;
                    initVm.OnCloseCallback = SetLocation;
                    initVm.EmptyListPlaceholder = AppStrings.NoLocationsFound;
                });
        }
        private void SetLocation(object param)
        {
            // Any result that is not a LocationVm is ignored, so the location cannot be cleared
            // from here.
            if (param is not LocationVm location)
            {
                return;
            }
            TicketFilterOptions.Location = location;
            LocationValueTileUpdate();
        }
        private async Task OpenSupportGroupSelector()
        {
            // This "all groups" entry is a UserVm, not a SupportGroupVm, so picking it sends
            // SetSupportGroup to its else branch, which clears the group filter.
            UserVm allGroupsItem = new UserVm
            {
                Icon = "all_users_photo.png",
                Name = AppStrings.AllGroups
            };
            await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(new SimpleLocalSearchDataProvider(async (args) => await Task.Run(() => _supportGroupList), allGroupsItem),
                (initVm) =>
                {
                    initVm.BarTitle = AppStrings.SupportGroup;
                    initVm.OnCloseCallback = SetSupportGroup;
                    initVm.EmptyListPlaceholder = AppStrings.NoDataFound;
                });
        }
        private void SetSupportGroup(object param)
        {
            if (param is SupportGroupVm supportGroup)
            {
                TicketFilterOptions.SupportGroup = supportGroup;
            }
            else
            {
                TicketFilterOptions.SupportGroup = null;
            }

            SupportGroupValueTileUpdate();
        }

        private void StatusValueTileUpdate()
        {
            // Takes the name of the last marked item, or an empty string if none is marked.
            string value = string.Empty;
            foreach (MarkedNameItemVm item in StatusItems)
            {
                if (item.IsMarked)
                {
                    value = item.Name;
                }
            }
            StatusValueTitle = value;
        }

        private void LocationValueTileUpdate()
        {
            LocationValueTitle = TicketFilterOptions?.Location?.Name;
        }

        private void SupportGroupValueTileUpdate()
        {
            // A null group or one with a blank Id counts as no filter and shows the
            // all-support-groups title.
            if (TicketFilterOptions.SupportGroup == null ||  string.IsNullOrWhiteSpace(TicketFilterOptions.SupportGroup.Id))
            {
                SupportGroupValueTitle = AppStrings.AllSupportGroups;
                return;
            }
            SupportGroupValueTitle = TicketFilterOptions.SupportGroup.Name;
        }

        private void AllExpanded()
        {
            // Sets IsStatusExpanded to false. It is called before status, reset and location
            // interactions.
            IsStatusExpanded = false;
        }
    }
}
