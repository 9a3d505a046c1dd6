/*
 * Runs the filter screen for the store visit list. LoadData fetches the saved display options from
 * the store visit service and maps them into a view-model object, which the user then edits
 * through four modal selectors. Each selector opens a CommonItemSelectorViewModel with a data
 * provider and a close callback, and the callback writes the chosen item into that shared options
 * object and raises change notification for the matching label. Reset swaps in the service
 * defaults, and Apply maps the options back to the service model, saves them and closes the
 * screen. The callbacks dereference the options object directly, so LoadData must have assigned it
 * first.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using JetBrains.Annotations;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Models.StoreVisits;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.StoreVisits;
using ZennoVex.Services.App.Services.StoreVisits;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Popups.Selectors;
using ZennoVex.ViewModels.Popups.Selectors.DataProvider;
using ZennoVex.ViewModels.Popups.Selectors.DataProvider.StoreVisits;
using ZennoVex.ViewModels.Popups.Selectors.Models;
using Splat;

namespace ZennoVex.ViewModels.StoreVisits.StoreVisitList
    {
    public class FilterStoreVisitsViewModel : BaseViewModel
        {
        /// <summary>
        /// Holds the options being edited. It is only assigned through the
        /// StoreVisitsDisplayingOptions setter, from LoadData or ResetFilter.
        /// </summary>
        [NotNull] private StoreVisitsDisplayingOptionsVm _storeVisitsDisplayingOptions;

        public FilterStoreVisitsViewModel()
            {
            }

        /// <summary>
        /// Resolved from the Splat locator on every access rather than cached in a field.
        /// </summary>
        [NotNull]
        private IStoreVisitService StoreVisitService => Locator.Current.GetService<IStoreVisitService>();

        /// <summary>
        /// A specific user wins over a role, and with neither set the all-conductors text is shown.
        /// OnConductorSelected keeps at most one of the two set.
        /// </summary>
        public string ConductorFilter
            {
            get
                {
                return StoreVisitsDisplayingOptions?.Conductor?.Name ?? StoreVisitsDisplayingOptions?.ConductorRole?.Name ??
                       AppStrings.AllConductors;
                }
            }

        public string LocationFilter
            {
            get
                {
                return StoreVisitsDisplayingOptions?.Location?.Name ?? AppStrings.AllReportingLocations;
                }
            }

        public string VisitTypeFilter
            {
            get
                {
                return StoreVisitsDisplayingOptions?.VisitType?.Name ?? AppStrings.AllVisitTypes;
                }
            }

        /// <summary>
        /// Replacing the whole object changes every derived label, so the setter notifies all three
        /// label properties as well as itself.
        /// </summary>
        public StoreVisitsDisplayingOptionsVm StoreVisitsDisplayingOptions
            {
            get
                {
                return _storeVisitsDisplayingOptions;
                }
            set
                {
                _storeVisitsDisplayingOptions = value;
                OnPropertyChanged(nameof(StoreVisitsDisplayingOptions));
                OnPropertyChanged(nameof(ConductorFilter));
                OnPropertyChanged(nameof(LocationFilter));
                OnPropertyChanged(nameof(VisitTypeFilter));
                }
            }

        /// <summary>
        /// Each read of a command property returns a new LockedCommand wrapping the handler.
        /// </summary>
        public ICommand SelectLocationFilterCommand
            {
            get
                {
                return new LockedCommand(OpenLocationSelector);
                }
            }

        public ICommand SelectConductorFilterCommand
            {
            get
                {
                return new LockedCommand(OpenConductorSelector);
                }
            }

        public ICommand SelectScheduledDateFilterCommand
            {
            get
                {
                return new LockedCommand(OpenScheduledDateSelector);
                }
            }

        public ICommand SelectVisitTypeFilterCommand
            {
            get
                {
                return new LockedCommand(OpenVisitTypeSelector);
                }
            }

        public ICommand ResetFilterCommand
            {
            get
                {
                return new LockedCommand(ResetFilter);
                }
            }

        public ICommand ApplyFilterCommand
            {
            get
                {
                return new LockedCommand(ApplyFilter);
                }
            }

        /// <summary>
        /// Loads the saved options for all store visits and maps them into a view-model copy, so
        /// edits stay local until ApplyFilter saves them.
        /// </summary>
        public override async Task LoadData()
            {
            await base.LoadData();
            StoreVisitsDisplayingOptions =
                Mapper.Map<StoreVisitsDisplayingOptions, StoreVisitsDisplayingOptionsVm>(
                    await StoreVisitService.GetDisplayOptionsForAllSv());
            }

        /// <summary>
        /// Closes without saving, so any edits made on this screen are discarded.
        /// </summary>
        public override async Task<bool> HandleClose()
            {
            await NavigationService.CloseAsync(this);
            return true;
            }

        private async Task OpenLocationSelector()
            {
            // The provider is given a location item labelled with the all-locations text as its
            // default entry.
            await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(new StoreVisitLocationsDataProvider
                {
                DefaultLocation = new LocationVm
                    {
                    Name = AppStrings.AllReportingLocations
                    }
                }, (initVm) =>
                {
                    initVm.BarTitle = AppStrings.ChooseLocation;
                    initVm.OnCloseCallback = OnLocationSelected;
                    initVm.EmptyListPlaceholder = AppStrings.NoDataFound;
                });
            }

        private async Task OpenVisitTypeSelector()
            {
            // Same pattern as the location selector, with a visit type item carrying the
            // all-visit-types label as the default.
            await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(new StoreVisitTypesDataProvider(false) { DefaultVisitType = new StoreVisitTypeVm { Name = AppStrings.AllVisitTypes } }, (initVm) => {
                    initVm.BarTitle = AppStrings.ChooseVisitType;
                    initVm.OnCloseCallback = OnVisitTypeSelected;
                    initVm.EmptyListPlaceholder = AppStrings.NoDataFound;
                });
            }

        private async Task OpenScheduledDateSelector()
            {
            // The list comes from GetScheduledDateFilters, a fixed local set of enum values, so
            // search is turned off and no empty-list placeholder is set.
            await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(
                new SimpleLocalSearchDataProvider(GetScheduledDateFilters), (initVm) =>
                {
                    initVm.BarTitle = AppStrings.ChooseSheduledDate;
                    initVm.SearchEnabled = false;
                    initVm.OnCloseCallback = OnScheduledDateFilterSelected;
                });
            }

        private async Task OpenConductorSelector()
            {
            await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(
                new SimpleApiSearchDataProvider(async obj =>
                {
                    // The conductor search always passes 0 as the location id. The search term is
                    // the first search parameter converted to a string, or null when there is
                    // none.
                    long locationId = 0;

                    return await LoadConductorsList(locationId, obj?.FirstOrDefault()?.ToString());
                },
                    new StoreVisitConductorUserRoleVm
                        {
                        Name = AppStrings.AllConductors,
                        ConductorType = ConductorTypes.None
                        }), (initVm) =>
                    {
                        initVm.BarTitle = AppStrings.ChooseConductor;
                        initVm.OnCloseCallback = OnConductorSelected;
                        initVm.EmptyListPlaceholder = AppStrings.NoDataFound;
                    });
            }

        /// <summary>
        /// Fetches conductor users and roles from the service and maps the list to view models,
        /// which are returned as name items for the selector.
        /// </summary>
        private async Task<IEnumerable<INameDataVm>> LoadConductorsList(long locationId, string searchTerm = "")
            {
            var conductors = await StoreVisitService.GetConductorsUserRole(locationId, searchTerm);

            return Mapper.Map<IList<StoreVisitConductorUserRole>, IList<StoreVisitConductorUserRoleVm>>(conductors);
            }

        /// <summary>
        /// Ignores the search parameters and returns an already completed task. Every enum value
        /// except NoFilter becomes an item; for example, an enum with NoFilter plus three other
        /// values yields three items.
        /// </summary>
        private Task<IEnumerable<INameDataVm>> GetScheduledDateFilters([CanBeNull] object[] apicallparams)
            {
            var vals = new List<INameDataVm>();

            foreach (ScheduledDateFilterVm v in System.Enum.GetValues(typeof(ScheduledDateFilterVm)))
                {
                if (v != ScheduledDateFilterVm.NoFilter)
                    {
                    vals.Add(new SheduleDateFilterItem(v));
                    }
                }

            return Task.FromResult((IEnumerable<INameDataVm>)vals);
            }

        /// <summary>
        /// Only a SheduleDateFilterItem changes the options. No notification is raised because no
        /// label property shows the scheduled date.
        /// </summary>
        private void OnScheduledDateFilterSelected([CanBeNull] object item)
            {
            if (item != null)
                {
                if (item is SheduleDateFilterItem sdval)
                    {
                    StoreVisitsDisplayingOptions.ScheduledDateFilter = sdval.Filter;
                    }
                }
            }

        /// <summary>
        /// Null and non-location items are ignored. The all-locations default is itself a
        /// LocationVm, so picking it stores that item.
        /// </summary>
        private void OnLocationSelected([CanBeNull] object item)
            {
            if (item != null)
                {
                if (item is LocationVm location)
                    {
                    StoreVisitsDisplayingOptions.Location = location;
                    OnPropertyChanged(nameof(LocationFilter));
                    }
                }
            }

        private void OnConductorSelected([CanBeNull] object item)
            {
            if (item != null)
                {
                if (item is StoreVisitConductorUserRoleVm value)
                    {
                    // An empty or "0" id is taken as "all conductors". It clears both the user and
                    // the role, so the label falls back to the all-conductors text.
                    if (string.IsNullOrWhiteSpace(value.Id) || value.Id == "0")
                        {
                        StoreVisitsDisplayingOptions.Conductor = null;
                        StoreVisitsDisplayingOptions.ConductorRole = null;
                        OnPropertyChanged(nameof(ConductorFilter));
                        return;
                        }

                    // The string id is converted with ToLong, and the stored name is OriginalName
                    // rather than Name. For example, a User item with id "42" sets Conductor to id
                    // 42 and clears ConductorRole.
                    if (value.ConductorType == ConductorTypes.User)
                        {
                        StoreVisitsDisplayingOptions.Conductor = new UserVm
                                                                     {
                                                                     Id = value.Id.ToLong(), Name = value.OriginalName
                                                                     };
                        StoreVisitsDisplayingOptions.ConductorRole = null;
                        }
                    else
                        {
                        StoreVisitsDisplayingOptions.ConductorRole = new RoleVm
                                                                         {
                                                                         Id = value.Id.ToLong(), Name = value.OriginalName
                                                                         };
                        StoreVisitsDisplayingOptions.Conductor = null;
                        }

                    OnPropertyChanged(nameof(ConductorFilter));
                    }
                }
            }

        private void OnVisitTypeSelected([CanBeNull] object item)
            {
            if (item != null)
                {
                if (item is StoreVisitTypeVm value)
                    {
                    // The all-visit-types default item is built without a Guid. Picking it clears
                    // the visit type filter, and the label falls back to the all-visit-types text.
                    if (value.Guid == null)
                        {
                        value = null;
                        }

                    StoreVisitsDisplayingOptions.VisitType = value;
                    OnPropertyChanged(nameof(VisitTypeFilter));
                    }
                }
            }

        private void ResetFilter()
            {
            // The defaults are only shown here, not saved. Going through the property setter
            // refreshes all three labels.
            var defaults = StoreVisitService.GetDefaultDisplayOptionsForAllSv();
            StoreVisitsDisplayingOptions = Mapper.Map<StoreVisitsDisplayingOptions, StoreVisitsDisplayingOptionsVm>(defaults);
            }

        private async Task ApplyFilter()
            {
            // Saves the edited options before closing. This close passes true as an extra
            // argument, unlike HandleClose.
            await StoreVisitService.SaveDisplayOptionsForAllSv(
                Mapper.Map<StoreVisitsDisplayingOptionsVm, StoreVisitsDisplayingOptions>(
                    StoreVisitsDisplayingOptions));

            await NavigationService.CloseAsync(this, true);
            }
        }
    }
