/*
 * A generic view model for editing search filter options. It reads an options object from the
 * injected search service and maps each facet to an option view model holding its selected values.
 * The location facet is kept in its own property; every other facet goes into a list. Taps toggle
 * values in memory, while the selector modals and LoadData write selections back through the
 * service. The options object fetched at initialization is saved back on close unless ApplyOptions
 * cleared it first. ResetOptions asks the service to reset and then rebuilds both the list and the
 * location option.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using AutoMapper;
using FFImageLoading;
using Splat;
using ZennoVex.Helpers;
using ZennoVex.Models.ElasticSearch;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Templates.Panels;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Popups.Selectors;
using ZennoVex.ViewModels.Popups.Selectors.DataProvider;
using ZennoVex.ViewModels.Popups.Selectors.DataProvider.Common;
using ZennoVex.ViewModels.Popups.Selectors.Models;
using Xamarin.Forms;

namespace ZennoVex.ViewModels.ElasticSearchBase
{
    /// <summary>
    /// The service, facet and options types are tied together so that the service hands out options
    /// whose facets are the given facet type.
    /// </summary>
    public class ElasticSearchOptionsViewModel<TService, TElasticFacet, TElasticOptions> : CachingBaseViewModel
        where TService : IElasticSearchBaseService<TElasticFacet, TElasticOptions>
        where TElasticFacet : ElasticFacet
        where TElasticOptions : ElasticOptions<TElasticFacet>
    {
        #region -- Backing fields --

        /// <summary>
        /// InitOptions clears and refills this list in place without calling the setter, so no
        /// change notification fires for the list itself; the view is refreshed through OnUpdateUI
        /// instead.
        /// </summary>
        private List<ElasticSearchOptionVm> _optionsList = new List<ElasticSearchOptionVm>();
        private ElasticSearchOptionVm _locationOption;
        private bool _isLocationOptionVisible;
        private bool _isActionsAvailable;
        /// <summary>
        /// This holds the options fetched in OnInitialized. HandleClose saves it back when it is
        /// non-null, and ApplyOptions sets it to null so that closing after applying does not write
        /// it back.
        /// </summary>
        private TElasticOptions _initOptions;

        #endregion

        #region -- Public properties --

        /// <summary>
        /// Each access resolves the service from the Splat locator again; the result is not cached
        /// in a field.
        /// </summary>
        protected TService ElasticSearchService => Locator.Current.GetService<TService>();

        protected IUserService UserService => Locator.Current.GetService<IUserService>();

        protected ILocationService LocationService => Locator.Current.GetService<ILocationService>();

        public ElasticSearchOptionVm LocationOption
        {
            get => _locationOption;
            set
            {
                _locationOption = value;
                OnPropertyChanged(nameof(LocationOption));
            }
        }

        public bool IsLocationOptionVisible
        {
            get => _isLocationOptionVisible;
            set
            {
                _isLocationOptionVisible = value;
                OnPropertyChanged(nameof(IsLocationOptionVisible));
            }
        }

        public List<ElasticSearchOptionVm> OptionsList
        {
            get => _optionsList;
            set
            {
                _optionsList = value;
                OnPropertyChanged(nameof(OptionsList));
            }
        }

        public bool IsActionsAvailable
        {
            get => _isActionsAvailable;
            set
            {
                _isActionsAvailable = value;
                OnPropertyChanged(nameof(IsActionsAvailable));
            }
        }

        #endregion

        #region -- Commands --

        /// <summary>
        /// Every read of a command property builds a new LockedCommand around the handler.
        /// </summary>
        public ICommand OptionTappedCommand => new LockedCommand(OptionTapped);

        public ICommand OptionHeaderTappedCommand => new LockedCommand(OptionHeaderTapped);

        public ICommand ResetOptionsCommand => new LockedCommand(ResetOptions);

        public ICommand ApplyOptionsCommand => new LockedCommand(ApplyOptions);

        #endregion
        /// <summary>
        /// This is invoked on the main thread after InitOptions has rebuilt the options, and
        /// Dispose clears it.
        /// </summary>
        public Action OnUpdateUI { get; set; }
        #region -- Public helpers --

        /// <summary>
        /// The fetch and the build run on a background task that is not awaited, so this method
        /// returns before OptionsList and LocationOption are filled.
        /// </summary>
        public override void OnInitialized()
        {
            IsDataInitializing = false;

            Task.Run(async () =>
            {
                var options = await ElasticSearchService.GetOptions();
                _initOptions = options;
                await InitOptions();
            });
        }

        public override void Dispose()
        {
            OnUpdateUI = null;
            base.Dispose();
        }


        public override async Task LoadData()
        {
            await base.LoadData();

            // If a load is already running, the method returns and does nothing more. IsLoading is
            // set back to false only in the main-thread callback at the end of InitOptions.
            if (IsLoading)
            {
                return;
            }

            IsLoading = true;
            IsActionsAvailable = false;
            // The current in-memory selections must be saved before the service updates, otherwise
            // the rebuild in InitOptions would read stale filters.
            await SaveOptions();
            await ElasticSearchService.UpdateOptions();

            await InitOptions();
        }

        public override async Task<bool> HandleClose()
        {
            if (_initOptions != null)
            {
                await ElasticSearchService.SaveOptions(_initOptions);
            }
          await NavigationService.CloseAsync(this);

            return true;
        }

        /// <summary>
        /// The location option and the list are cleared first, and then each facet is mapped and
        /// given its current filter values. Each option can be claimed by
        /// IsOptionInitializationHandled. For facets Location and Type, Location ends up in
        /// LocationOption and Type in OptionsList.
        /// </summary>
        protected virtual async Task InitOptions()
        {
            IsLoading = true;
            LocationOption = null;
            OptionsList.Clear();

            var options = await ElasticSearchService.GetOptions();

            if (options == null)
            {
                return;
            }

            foreach (var facet in options.FetchFacets)
            {
                // In the base class this hook returns false, so every facet is considered;
                // subclasses can skip facets by id.
                if (IsOptionUnused(facet.Id))
                {
                    continue;
                }

                var option = Mapper.Map<ElasticFacet, ElasticSearchOptionVm>(facet);
                // When there is no filter for this id, the null-conditional passes null to
                // SetValues.
                option.SetValues(options.GetValuesFilter(option.Id)?.ToList());

                if (await IsOptionInitializationHandled(option))
                {
                    continue;
                }

                OptionsList.Add(option);
            }

            IsLocationOptionVisible = LocationOption != null;

            // The UI callback, the loading flag and the availability flags are set on the main
            // thread, because this method may run on a background task.
            Device.BeginInvokeOnMainThread(() =>
            {
                OnUpdateUI?.Invoke();
                IsLoading = false;
                CheckOptionsAvailability();
            });
        }
        protected virtual bool IsOptionUnused(string id)
        {
            return false;
        }

        /// <summary>
        /// For the location option, the name of its first value is looked up through
        /// LocationService and that value is marked. The option is then stored in LocationOption,
        /// and true is returned so that it stays out of OptionsList.
        /// </summary>
        protected virtual async Task<bool> IsOptionInitializationHandled(ElasticSearchOptionVm option)
        {
            if (option == null)
            {
                return false;
            }

            if (option.IsLocation())
            {
                var locationValue = option.Values?.FirstOrDefault();

                if (locationValue != null)
                {
                    locationValue.Name = (await LocationService.Get(locationValue.Id, false))?.Name;
                    locationValue.IsMarked = true;
                }

                LocationOption = option;
                IsLocationOptionVisible = true;

                return true;
            }

            return false;
        }

        protected virtual void CheckOptionsAvailability()
        {
            IsDataAvailable = true;
            IsActionsAvailable = true;
        }

        /// <summary>
        /// The handler expects PanelTappedEventArgs whose Parameter is the option and whose Context
        /// is the tapped value. OptionTapHandle can consume the tap; otherwise the value is toggled
        /// in memory only, and it is persisted later by SaveOptions.
        /// </summary>
        protected virtual async Task OptionTapped(object param)
        {
            if (!(param is PanelTappedEventArgs eventArgs))
            {
                return;
            }

            if (!(eventArgs.Parameter is ElasticSearchOptionVm option) || !(eventArgs.Context is ElasticSearchOptionValueVm value))
            {
                return;
            }

            if (await OptionTapHandle(option, value))
            {
                return;
            }

            option.ToggleValue(value);
        }

        protected virtual Task<bool> OptionTapHandle(ElasticSearchOptionVm option, ElasticSearchOptionValueVm value)
        {
            return Task.FromResult(false);
        }

        /// <summary>
        /// Here the option comes from Context, not from Parameter as in OptionTapped. A location
        /// option opens the location selector. Any other option opens a multi-select modal,
        /// preselected with the facet values whose ids are in the current filter.
        /// </summary>
        protected virtual async Task OptionHeaderTapped(object param)
        {
            if (!(param is PanelTappedEventArgs eventArgs))
            {
                return;
            }

            var option = eventArgs.Context as ElasticSearchOptionVm;
            var options = await ElasticSearchService.GetOptions();

            if (option == null || options == null)
            {
                return;
            }

            if (option.IsLocation())
            {
                await OpenLocationSelector();
                return;
            }

            var facetValue = options.GetFacetByName(option.Id);
            var valuesFilter = options.GetValuesFilter(option.Id);
            var selectedFacetValues = new List<ElasticSearchOptionValueVm>();

            if (valuesFilter != null)
            {
                foreach (var item in valuesFilter)
                {
                    // Filter ids that match no value of the facet are dropped from the
                    // preselection.
                    var facetsValue = ((ElasticFacet)facetValue)?.Values.FirstOrDefault(x => x.Id == item);

                    if (facetsValue != null)
                    {
                        selectedFacetValues.Add(Mapper.Map<ElasticFacetValue, ElasticSearchOptionValueVm>(facetsValue));
                    }
                }
            }

            IList<ElasticSearchOptionValueVm> optionsValues = new List<ElasticSearchOptionValueVm>();
            if (facetValue != null && facetValue.Values?.Count > 0)
            {
                optionsValues = Mapper.Map<IList<ElasticFacetValue>, IList<ElasticSearchOptionValueVm>>(facetValue.Values);
            }

            // The data provider returns the same precomputed list for any search arguments.
            await NavigationService.OpenModalAsync<MultipleItemsSelectorViewModel>(new SimpleLocalSearchMultiDataProvider(args => Task.Run(() => optionsValues as IEnumerable<INameDataVm>))
            {
                SelectedValues = selectedFacetValues
            },
                initVm =>
                {
                    initVm.AllowOfflineExecution = true;
                    initVm.ErrorMessage = AppStrings.Error;
                    initVm.BarTitle = option.Title;
                    initVm.OnCloseCallback = o => OnMultiItemSelected(o, option);
                    initVm.EmptyListPlaceholder = AppStrings.NoDataFound;
                    initVm.ClearOnDefault = true;
                }
            );
        }

        /// <summary>
        /// Items that are not ElasticSearchOptionValueVm are filtered out. An empty selection gives
        /// an empty id list, which is written as this option's filter. Unlike taps, the result is
        /// both set on the option and saved through the service at once.
        /// </summary>
        private async void OnMultiItemSelected(object param, ElasticSearchOptionVm option)
        {
            if (param == null)
            {
                return;
            }

            if (!(param is IEnumerable<INameDataVm> items))
            {
                return;
            }

            var castValues = new List<ElasticSearchOptionValueVm>();

            if (items != null && items.Count() > 0)
            {
                castValues = new List<ElasticSearchOptionValueVm>(items.OfType<ElasticSearchOptionValueVm>());
            }

            option.SetValues(castValues.Select(x => x.Id).ToList());

            var options = await ElasticSearchService.GetOptions();

            if (options == null)
            {
                return;
            }

            options.SetValuesFilter(option.Id, castValues.Select(x => x.Id).ToList());
            await ElasticSearchService.SaveOptions(options);
        }

        /// <summary>
        /// The default location is the user's login location, the current location value is
        /// preselected, and a search needs at least 3 characters.
        /// </summary>
        private async Task OpenLocationSelector()
        {
            await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(
                new OrganizationLocationDataProvider
                {
                    DefaultLocation = new MarkedNameItemVm
                    {
                        Id = UserProfileService?.Profile?.LoginLocation?.Id,
                        Name = UserProfileService?.Profile?.LoginLocation?.Name
                    },
                    PreselectedLocationId = LocationOption?.Values?.FirstOrDefault()?.Id
                },
                initVm =>
                {
                    initVm.BarTitle = AppStrings.ChooseLocation;
                    initVm.OnCloseCallback = OnLocationSelected;
                    initVm.EmptyListPlaceholder = AppStrings.NoLocationsFound;
                    initVm.SearchTermMinLength = 3;
                });
        }

        /// <summary>
        /// The location's values are replaced by the single chosen value, which is then toggled.
        /// This relies on LocationOption being set. LoadData then runs on a background task, which
        /// saves, updates and rebuilds.
        /// </summary>
        private void OnLocationSelected(object param)
        {
            if (param == null || !(param is MarkedNameItemVm selectedLocation))
            {
                return;
            }

            var locationOptionValue = new ElasticSearchOptionValueVm
            {
                Id = selectedLocation.Id,
                Name = selectedLocation.Name
            };

            LocationOption.Values.Clear();
            LocationOption.Values.Add(locationOptionValue);
            LocationOption.ToggleValue(locationOptionValue);

            Task.Run(LoadData);
        }

        /// <summary>
        /// The service reset runs first so that InitOptions rebuilds from the reset options.
        /// </summary>
        protected virtual async Task ResetOptions()
        {
            await ElasticSearchService.ResetOptions();
            await InitOptions();
        }

        /// <summary>
        /// _initOptions is cleared before closing so that a later HandleClose does not write the
        /// initial options back over the applied ones.
        /// </summary>
        protected virtual async Task ApplyOptions()
        {
            _initOptions = null;
            await SaveOptions();

            await NavigationService.CloseAsync(this, true);
        }

        /// <summary>
        /// The location filter takes the id of the first location value, whether or not it is
        /// marked. Every other option writes only its marked ids; values A marked and B unmarked
        /// give the filter [A]. When the service returns no options, nothing is saved.
        /// </summary>
        protected virtual async Task SaveOptions()
        {
            var options = await ElasticSearchService.GetOptions();

            if (options == null)
            {
                return;
            }

            if (LocationOption?.Values?.FirstOrDefault() is ElasticSearchOptionValueVm locationValue)
            {
                options.SetValueFilter(LocationOption.Id, locationValue.Id);
            }

            if (OptionsList != null)
            {
                foreach (var option in OptionsList)
                {
                    options.SetValuesFilter(option.Id, option.Values.Where(x => x.IsMarked).Select(x => x.Id).ToList());
                }
            }

            await ElasticSearchService.SaveOptions(options);
        }

        #endregion
    }
}
