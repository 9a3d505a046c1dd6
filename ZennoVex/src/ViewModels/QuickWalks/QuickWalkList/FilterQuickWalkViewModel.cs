/*
 * Backs a filter screen for quick walks where the user picks a status, a location and a creator,
 * then hands the chosen display options back when the screen closes. LoadData reads the saved
 * display options and calls SubscribeFilters. SubscribeFilters chooses one of four list
 * subscriptions on the quick walk service, depending on whether a location id and a non-negative
 * creator id are set. Each delivery goes to OnStatisticLoaded, which rebuilds the status list.
 * Location and creator come from modal selectors; their close callbacks save the options and
 * resubscribe. QuickWalkDisplayOptions is shared state that UI-thread callbacks and a background
 * task both change.
 */
using ZennoVex.Models.Common;
using ZennoVex.Models.QuickWalks;
using ZennoVex.Resources;
using ZennoVex.Services.App.Services.QuickWalks;
using System.Collections.Generic;
using ZennoVex.Services.App.Services.Common;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using ZennoVex.Services.App.Models.QuickWalks;
using ZennoVex.ViewModels.Popups.Selectors.DataProvider;
using Xamarin.Forms;
using ZennoVex.ViewModels.BaseViewModels;
using System;
using System.Windows.Input;
using ZennoVex.ViewModels.Popups.Selectors;
using ZennoVex.Services.App.Subscriptions;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.ViewModels.Popups.Selectors.Models;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Services.App.Models.Common;
using Splat;

namespace ZennoVex.ViewModels.QuickWalks.QuickWalkList
{
    public class FilterQuickWalkViewModel : CachingBaseViewModel
    {

        private bool _isStatusFilterExpanded;
        private QuickWalkDisplayOptionsVm _quickWalkDisplayOptions;
        private ObservableCollection<QuickWalkFilterVm> _statusFilterDataSource = new ObservableCollection<QuickWalkFilterVm>();
        /// <summary>
        /// Refers to the last list delivered to OnStatisticLoaded, with the All entry appended.
        /// StatusFilterSelected and ResetFilter read from it, and it is null until the first
        /// delivery arrives.
        /// </summary>
        private IList<QuickWalkFilterVm> _initialStatusFilters;
        /// <summary>
        /// Keeps the current list subscription so SubscribeFilters can drop it before creating the
        /// next one. This stops deliveries for an old location or creator from reaching
        /// OnStatisticLoaded.
        /// </summary>
        private IDataChangeListener _filtersListener;

        #region Props
        private IQuickWalkService QuickWalkService => Locator.Current.GetService<IQuickWalkService>();
        private ILocationService LocationService => Locator.Current.GetService<ILocationService>();

        /// <summary>
        /// Falls back to the All entry while options or creator are unset, so the bound view always
        /// has a value. OnUserSelected stores null when the All choice is picked.
        /// </summary>
        public UserVm Creator => QuickWalkDisplayOptions?.Creator ?? QuickWalkDisplayOptionsVm.All;

        public bool IsStatusFilterExpanded
        {
            get => _isStatusFilterExpanded;
            set
            {
                _isStatusFilterExpanded = value;
                OnPropertyChanged(nameof(IsStatusFilterExpanded));
            }
        }

        public ObservableCollection<QuickWalkFilterVm> StatusFilterDataSource
        {
            get => _statusFilterDataSource;
            set
            {
                _statusFilterDataSource = value;
                OnPropertyChanged(nameof(StatusFilterDataSource));
            }
        }

        public QuickWalkDisplayOptionsVm QuickWalkDisplayOptions
        {
            get => _quickWalkDisplayOptions;
            set
            {
                _quickWalkDisplayOptions = value;
                OnPropertyChanged(nameof(QuickWalkDisplayOptions));
                // Creator is read through these options, so replacing them must also refresh it.
                OnPropertyChanged(nameof(Creator));
            }
        }

        /// <summary>
        /// Computed and never notified on its own, so OnStatisticLoaded raises its change by hand
        /// after setting IsDataAvailable.
        /// </summary>
        public bool IsActionsAvailable => IsDataAvailable;

        /// <summary>
        /// Each getter builds a new LockedCommand on every read.
        /// </summary>
        public ICommand StatusFilterSelectedCommand => new LockedCommand(StatusFilterSelected);
        public ICommand OpenAssignLocationCommand => new LockedCommand(OpenAssignLocation);
        public ICommand ResetFilterCommand => new LockedCommand(ResetFilter);
        public ICommand ApplyFilterCommand => new LockedCommand(ApplyFilter);
        public ICommand OpenCreatedByCommand => new LockedCommand(OpenCreatedByPopup);
        #endregion

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);
            AddApiStateListenerToService(QuickWalkService);
        }

        public override async Task LoadData()
        {
            await base.LoadData();

            // Options are fetched only while none are held. Later loads keep the in-memory
            // options, which the selectors and ResetFilter have already saved.
            if (QuickWalkDisplayOptions == null)
            {
                var displayOption = await QuickWalkService.GetDisplayOptions();

                // Setting the bound options and subscribing happen on the main thread, so the
                // property change notifications are raised there.
                Device.BeginInvokeOnMainThread(() =>
                {
                    QuickWalkDisplayOptions = Mapper.Map<QuickWalkDisplayOptions, QuickWalkDisplayOptionsVm>(displayOption);
                    SubscribeFilters();
                });
            }
        }

        protected override async Task OnPullToRefreshStarted()
        {
            await base.OnPullToRefreshStarted();

            QuickWalkService.LaunchQuickWalksSynchronization();
        }


        private void SubscribeFilters()
        {
            if (_filtersListener != null)
            {
                Unsubscribe(QuickWalkService, _filtersListener);
            }

            // A lifted comparison on a null options object, creator or Id yields false, and so
            // does a negative Id, so neither counts as a creator filter. For example, location
            // "L1" with creator Id 5 takes this branch, while an empty location with creator Id -1
            // falls through to the unfiltered subscription.
            if (!string.IsNullOrEmpty(QuickWalkDisplayOptions?.Location?.Id)
                && QuickWalkDisplayOptions?.Creator?.Id >= 0)
            {
                _filtersListener = this.SubscribeOnList<ZennoVex.Services.App.Models.QuickWalks.QuickWalk, QuickWalkFilterVm>(QuickWalkService,
                    OnStatisticLoaded,
                    QuickWalkService.QuickWalksByLocationIdAndCreatorId,
                    false,
                    QuickWalkDisplayOptions?.Location?.Id,
                    (QuickWalkDisplayOptions?.Creator?.Id).ToIdString());

                return;
            }

            if (!string.IsNullOrEmpty(QuickWalkDisplayOptions?.Location?.Id))
            {
                _filtersListener = this.SubscribeOnList<ZennoVex.Services.App.Models.QuickWalks.QuickWalk, QuickWalkFilterVm>(QuickWalkService,
                    OnStatisticLoaded,
                    QuickWalkService.QuickWalksByLocationId,
                    false,
                    QuickWalkDisplayOptions?.Location?.Id);

                return;
            }

            if (QuickWalkDisplayOptions?.Creator?.Id >= 0)
            {
                _filtersListener = this.SubscribeOnList<ZennoVex.Services.App.Models.QuickWalks.QuickWalk, QuickWalkFilterVm>(QuickWalkService,
                    OnStatisticLoaded,
                    QuickWalkService.QuickWalksByCreatorId,
                    false,
                    (QuickWalkDisplayOptions?.Creator?.Id).ToIdString());

                return;
            }

            // With neither filter set, subscribes with no data set template and no parameters.
            _filtersListener = this.SubscribeOnList<ZennoVex.Services.App.Models.QuickWalks.QuickWalk, QuickWalkFilterVm>(QuickWalkService, OnStatisticLoaded);
        }

        private void OnStatisticLoaded(IList<QuickWalkFilterVm> filters)
        {
            IsStatusFilterExpanded = false;
            IsDataAvailable = true;
            _initialStatusFilters = filters;

            // Sum runs in the initializer before Add, so the All entry does not count itself.
            // Counts of 3, 5 and 2 give All a count of 10. The delivered list itself is changed,
            // not a copy.
            _initialStatusFilters.Add(new QuickWalkFilterVm
            {
                Count = _initialStatusFilters.Sum(x => x.Count),
                Value = QuickWalkStatusVm.All
            });

            // Built after the Add, so the All entry is one of the choices.
            var statuses = new ObservableCollection<QuickWalkFilterVm>(filters);
            // Swaps the kept filter for the matching instance from the fresh list so that Remove
            // below finds it by reference; if no status matches, the kept filter stays as it is.
            QuickWalkDisplayOptions.Filter = statuses.FirstOrDefault(x => x.Value == QuickWalkDisplayOptions.Filter.Value) ?? QuickWalkDisplayOptions.Filter;

            Device.BeginInvokeOnMainThread(() =>
            {
                // Reads Filter when the callback runs, and removes the current selection so the
                // dropdown lists only the other statuses.
                statuses.Remove(QuickWalkDisplayOptions.Filter);
                StatusFilterDataSource = statuses;
            });
            
            // Each new delivery re-checks that the chosen creator still exists among the
            // location's users.
            InvalidateCreatedByFilter();
            OnPropertyChanged(nameof(IsActionsAvailable));
        }

        private void StatusFilterSelected(object obj)
        {
            if (obj is QuickWalkFilterVm selectedFilter)
            {
                // Rebuilt from the full kept list every time, so the previously selected status
                // reappears and the new one is removed. The Remove succeeds only if the selected
                // item compares equal to one in that list.
                var filters = new ObservableCollection<QuickWalkFilterVm>(_initialStatusFilters);

                QuickWalkDisplayOptions.Filter = selectedFilter;
                filters.Remove(QuickWalkDisplayOptions.Filter);

                StatusFilterDataSource = filters;

                IsStatusFilterExpanded = false;
            }
        }

        private async Task OpenCreatedByPopup()
        {
            // The All entry goes to the provider together with the user loader. A choice coming
            // back with a negative Id is turned into no creator in OnUserSelected.
            await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(new SimpleLocalSearchDataProvider(GetAvailableUsersForLocation, QuickWalkDisplayOptionsVm.All),
                initVm =>
                {
                    initVm.AllowOfflineExecution = true;
                    initVm.BarTitle = AppStrings.ChooseUser;
                    initVm.AlwaysNotifyClose = true;
                    initVm.OnCloseCallback = OnUserSelected;
                    initVm.EmptyListPlaceholder = AppStrings.NoUsersFound;

                    // When a location is set, the selector follows that location's quick walks;
                    // otherwise it follows all quick walks.
                    if (!string.IsNullOrEmpty(QuickWalkDisplayOptions.Location.Id))
                    {
                        initVm.SubscribeSelector<ZennoVex.Services.App.Models.QuickWalks.QuickWalk, UserVm>(QuickWalkService,
                            QuickWalkService.QuickWalksByLocationId,
                            QuickWalkDisplayOptions.Location.Id);
                    }
                    else
                    {
                        initVm.SubscribeSelector<ZennoVex.Services.App.Models.QuickWalks.QuickWalk, UserVm>(QuickWalkService);
                    }
                });
        }

        private async Task OpenAssignLocation()
        {
            await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(new SimpleLocalSearchDataProvider(GetAvailableLocations),
                initVm =>
                {
                    initVm.AllowOfflineExecution = true;
                    initVm.BarTitle = AppStrings.FilterLocations;
                    initVm.AlwaysNotifyClose = true;
                    initVm.OnCloseCallback = OnLocationSelected;
                    initVm.EmptyListPlaceholder = AppStrings.NoLocations;

                    initVm.SubscribeSelector<Location, LocationVm>(LocationService, LocationService.ReportingLocationsDataSetTemplate);
                });
        }

        /// <summary>
        /// Matches the delegate shape the data provider expects and ignores the arguments it
        /// receives.
        /// </summary>
        private async Task<IEnumerable<INameDataVm>> GetAvailableUsersForLocation(params object[] apiCallParams)
        {
            return await GetAvailableUsersForLocation();
        }

        private async Task<IEnumerable<UserVm>> GetAvailableUsersForLocation()
        {
            // Users are derived by mapping the location's quick walks to UserVm, not by querying
            // users directly.
            var items = await QuickWalkService.GetAllByLocationId(QuickWalkDisplayOptions.Location.Id);

            return Mapper.Map<IList<ZennoVex.Services.App.Models.QuickWalks.QuickWalk>, IList<UserVm>>(items);
        }

        private async Task<IEnumerable<INameDataVm>> GetAvailableLocations(params object[] apiCallParams)
        {
            var items = await QuickWalkService.GetAll();

            // Locations are derived by mapping every quick walk to LocationVm.
            return Mapper.Map<IList<ZennoVex.Services.App.Models.QuickWalks.QuickWalk>, IList<LocationVm>>(items);
        }

        private async void OnUserSelected(object item)
        {
            if (item != null && item is UserVm user)
            {
                // A negative Id marks the All choice, which is stored as null so Creator falls
                // back to the All entry.
                if (user.Id < 0)
                {
                    user = null;
                }

                QuickWalkDisplayOptions.Creator = user;
                OnPropertyChanged(nameof(Creator));

                // Saves the options before resubscribing, so the stored options match the active
                // subscription.
                await QuickWalkService.SaveDisplayOptions(Mapper.Map<QuickWalkDisplayOptionsVm, QuickWalkDisplayOptions>(QuickWalkDisplayOptions));
                SubscribeFilters();
            }
        }

        private async void OnLocationSelected(object item)
        {
            if (item != null && item is LocationVm location)
            {
                QuickWalkDisplayOptions.Location = location;
                await QuickWalkService.SaveDisplayOptions(Mapper.Map<QuickWalkDisplayOptionsVm, QuickWalkDisplayOptions>(QuickWalkDisplayOptions));

                // Starts synchronization for the new location before re-checking the creator and
                // resubscribing.
                QuickWalkService.LaunchQuickWalksSynchronization();

                // Runs in the background and may call SubscribeFilters again later, after the
                // synchronous SubscribeFilters call below.
                InvalidateCreatedByFilter();
                SubscribeFilters();
            }
        }

        private void InvalidateCreatedByFilter()
        {
            // Runs on a worker thread and is not awaited, so Creator changes and their
            // notifications can arrive after the caller has moved on.
            Task.Run(async () =>
            {
                var users = await GetAvailableUsersForLocation();

                // Acts only when a specific creator is set. If that creator is not among the new
                // location's users, the current profile user is used when present, otherwise null,
                // which means All.
                if (QuickWalkDisplayOptions.Creator != null)
                {
                    if (!users.Contains(Creator))
                    {
                        // Matches by comparing the string form of the user Id with the profile Id
                        // string.
                        var currentUser = users.FirstOrDefault(x => x.Id.ToString() == UserProfileService.Profile.Id);

                        if (currentUser != null)
                        {
                            QuickWalkDisplayOptions.Creator = currentUser;
                        }
                        else
                        {
                            QuickWalkDisplayOptions.Creator = null;
                        }

                        OnPropertyChanged(nameof(Creator));
                        SubscribeFilters();
                    }
                }
            });
        }

        private async void ResetFilter(object obj)
        {
            // Starts from the service defaults but keeps the current sorting, so a reset changes
            // only the filters.
            var displayOptions = QuickWalkService.GetDefaultDisplayOptions();

            displayOptions.Sorting = Mapper.Map<SortingVm<QuickWalkSortingTypeVm>, Sorting<QuickWalkSortingType>>(QuickWalkDisplayOptions.Sorting);
            await QuickWalkService.SaveDisplayOptions(displayOptions);
            
            QuickWalkDisplayOptions = Mapper.Map<QuickWalkDisplayOptions, QuickWalkDisplayOptionsVm>(displayOptions);
            // Points Filter at the matching instance in the kept list so later removals find it.
            // FirstOrDefault gives null when no status matches.
            QuickWalkDisplayOptions.Filter = _initialStatusFilters.FirstOrDefault(x => x.Value == QuickWalkDisplayOptions.Filter.Value);

            SubscribeFilters();
        }

        private async Task ApplyFilter()
        {
            // Returns the current options to the screen that opened this one, as the close result.
            await NavigationService.CloseAsync(this, true, QuickWalkDisplayOptions);
        }
    }
}
