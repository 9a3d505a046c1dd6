/*
 * Drives a store visit list with two tabs. The "my visits" tab is filled by a data-change
 * subscription: a sync or a listener invalidation makes the service push a filtered list into
 * OnStoreVisitsLoaded, which can group it by schedule date. The "all visits" tab is loaded page by
 * page through LoadAllStoreVisit, using a Skip offset kept in the all-visits display options;
 * ClearData resets the offset and LoadMoreData advances it. Filter, sort and tab changes write the
 * service's display options and then reload through InvalidateDisplayOptions or LoadData. In
 * landscape tablet mode, UpdateSplitPage picks which visit opens in the detail pane.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Splat;
using AutoMapper;
using Syncfusion.ListView.XForms;
using ZennoVex.Converters;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.StoreVisits;
using ZennoVex.Resources;
using ZennoVex.Services.App.Extensions;
using ZennoVex.Services.App.Models.StoreVisits;
using ZennoVex.Services.App.Services.App;
using ZennoVex.Services.App.Subscriptions;
using ZennoVex.Services.App.Services.StoreVisits;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Utilities.Device;
using ZennoVex.Services.Utilities.Permissions;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.MainPage.StubPages;
using ZennoVex.ViewModels.Sorting;
using ZennoVex.ViewModels.StoreVisits.CreateNew;
using ZennoVex.ViewModels.StoreVisits.Summary;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ZennoVex.ViewModels.StoreVisits.StoreVisitList
{
    public class StoreVisitListViewModel : CachingBaseViewModel
    {
        /// <summary>
        /// Bound list. A first page or a changed "my visits" result replaces it with a new
        /// instance, a further "all visits" page is appended to it, and an unchanged "my visits"
        /// result is merged into it.
        /// </summary>
        private ObservableList<StoreVisitShortVm> _storeVisitSource = new ObservableList<StoreVisitShortVm>();

        private StoreVisitShortVm _selectedStoreVisit;

        /// <summary>
        /// The SelectedStoreVisit getter and setter lock on this object. Code that assigns
        /// _selectedStoreVisit directly skips the lock, the OnSelectionChanged callback and the
        /// change notification.
        /// </summary>
        private object _selectionLocker = new object();

        private ObservableCollection<SvFilterViewItem> _popupMenuItems = new ObservableCollection<SvFilterViewItem>();
        private bool _isMenuPopupVisible;
        /// <summary>
        /// Defaults to true, so the first LoadData after Initialize takes the "my visits" sync
        /// path.
        /// </summary>
        private bool _isMyVisitSelected = true;
        private bool _isStoreVisitMoreLoading;
        /// <summary>
        /// Set to true only when the last "all visits" page held at least SV_ALL_PAGE_SIZE items.
        /// LoadMoreData checks it before asking for another page.
        /// </summary>
        private bool _isStoreVisitMoreLoadAvailable;
        /// <summary>
        /// The visit most recently passed to OpenStoreVisit. OrientationChanged restores it as the
        /// selection, and reload handlers check it to decide whether the detail pane must be
        /// refreshed.
        /// </summary>
        private StoreVisitShortVm _openedStoreVisit;
        /// <summary>
        /// Guards InitSubscribes, so repeated Initialize and OnAppearing calls add the list
        /// subscription only once. OnDisappearing clears it so the next appearance subscribes
        /// again.
        /// </summary>
        private bool _isSubscribtionInited;
        private CancellationTokenSource _throttleCts = new CancellationTokenSource();

        /// <summary>
        /// subscription feeds the "my visits" list. subscriptionById follows a single opened visit
        /// while the "all visits" tab is active.
        /// </summary>
        private IDataChangeListener subscription;
        private IDataChangeListener subscriptionById;
        /// <summary>
        /// Both services are resolved from the Splat locator each time they are read, not stored.
        /// </summary>
        private IStoreVisitService StoreVisitService => Splat.Locator.Current.GetService<IStoreVisitService>();
        private IAppService AppService => Splat.Locator.Current.GetService<IAppService>();

        /// <summary>
        /// Set by the create dialog's OnCreated callback and cleared when the user taps a visit.
        /// UpdateSplitPage opens this visit first when it is in the list.
        /// </summary>
        private StoreVisitShortVm newCreatedSv;

        public ObservableList<StoreVisitShortVm> StoreVisitSource
        {
            get => _storeVisitSource;
            set
            {
                _storeVisitSource = value;
                this.OnPropertyChanged();
            }
        }

        public StoreVisitShortVm SelectedStoreVisit
        {
            get
            {
                lock (_selectionLocker)
                {
                    return _selectedStoreVisit;
                }
            }
            set
            {
                lock (_selectionLocker)
                {
                    // In landscape tablet mode a null value is ignored, so the detail pane keeps a
                    // selection. Example: tablet landscape and value null leaves the field
                    // unchanged and skips the callback, but PropertyChanged still fires so the
                    // bound list shows the kept item again.
                    if (!DeviceService.IsLandscapeTabletMode || value != null)
                    {
                        _selectedStoreVisit = value;
                        OnSelectionChanged?.Invoke(_selectedStoreVisit);
                    }
                    this.OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Permission checks run again on every read; nothing is cached.
        /// </summary>
        public bool IsCreatingSvAvailable => PermissionService.HasPermissionsForCreateStoreVisits();

        public bool IsConductor => PermissionService.HasConductorPermissionsOfStoreVisits();

        public bool IsMyVisitSelected
        {
            get => _isMyVisitSelected;
            set
            {
                _isMyVisitSelected = value;
                this.OnPropertyChanged();
                // The toolbar and subtitle depend on the tab. The filter button appears only on
                // "all visits", and the filter subtitle only on "my visits".
                SetupToolBar();
                SetBarSubtitle();
            }
        }

        public bool IsAllVisitSelected => !IsMyVisitSelected;

        public bool IsMenuPopupVisible
        {
            get => _isMenuPopupVisible;
            set
            {
                _isMenuPopupVisible = value;
                OnPropertyChanged();
                // IsPopoverVisible includes this flag, so both notifications are needed for
                // bindings to update.
                OnPropertyChanged(nameof(IsPopoverVisible));
            }
        }

        public ObservableCollection<SvFilterViewItem> PopupMenuItems
        {
            get => _popupMenuItems;
            set
            {
                _popupMenuItems = value;
                this.OnPropertyChanged();
            }
        }

        public override bool IsPopoverVisible => base.IsPopoverVisible || IsMenuPopupVisible;

        public bool IsStoreVisitMoreLoading
        {
            get => _isStoreVisitMoreLoading;
            set
            {
                _isStoreVisitMoreLoading = value;
                this.OnPropertyChanged();
                // IsStoreVisitUpdating is computed from this flag, so its binding must be notified
                // too.
                this.OnPropertyChanged(nameof(IsStoreVisitUpdating));
            }
        }

        public bool IsStoreVisitMoreLoadAvailable
        {
            get => _isStoreVisitMoreLoadAvailable;
            set
            {
                _isStoreVisitMoreLoadAvailable = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Combined busy state. RefreshData and LoadMoreData return early while it is true. Only
        /// the IsStoreVisitMoreLoading setter raises its notification; the other loading paths
        /// raise it explicitly.
        /// </summary>
        public bool IsStoreVisitUpdating => IsRefreshing || IsLoading || IsStoreVisitMoreLoading || IsDataInitializing;

        /// <summary>
        /// Each read of these command properties builds a new LockedCommand around the handler.
        /// </summary>
        public ICommand OpenFilterCommand => new LockedCommand(OpenFilterPopup);

        public ICommand SelectSvCommand => new LockedCommand(SelectSv);

        public ICommand CreateNewSvCommand => new LockedCommand(CreateNewSv);

        public ICommand SelectStoreVisitTabCommand => new LockedCommand(SelectStoreVisitTab);
        public ICommand PopupMenuSelectCommand => new LockedCommand(PopupMenuSelectCommandExecute);
        /// <summary>
        /// Called from the SelectedStoreVisit setter whenever a value is accepted.
        /// </summary>
        public Action<StoreVisitShortVm> OnSelectionChanged { get; set; }
        public ICommand LoadMoreCommand => new LockedCommand(LoadMoreData);
        /// <summary>
        /// The view hooks these to switch list grouping on or off after StoreVisitSource is
        /// replaced. Dispose sets both to null.
        /// </summary>
        public Action OnRemoveGrouping { get; set; }
        public Action OnAddGrouping { get; set; }

        public Action ScrollToNow { get; set; }

        public StoreVisitListViewModel()
        {

        }

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);
            // The list subscription must exist before PopupMenuSelect runs below. In "my visits"
            // mode its reload ends in InvalidateListeners, whose data arrives only through this
            // subscription.
            InitSubscribes();
            // PopupMenuItems is bound to the view, so it is rebuilt on the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                PopupMenuItems.Clear();
                // Conductors get four filters in the order conduct, receive, created, all; other
                // users get only "receive". The last item becomes the default, so conductors start
                // on All and others on VisitsIReceive.
                if (IsConductor)
                {
                    PopupMenuItems.Add(new SvFilterViewItem { Title = AppStrings.VisitsIConduct });
                }

                PopupMenuItems.Add(new SvFilterViewItem { Title = AppStrings.VisitsIReceive });

                if (IsConductor)
                {
                    PopupMenuItems.Add(new SvFilterViewItem { Title = AppStrings.VisitsICreated });
                    PopupMenuItems.Add(new SvFilterViewItem { Title = AppStrings.All });
                }

                // The returned Task is not awaited; the selection, option save and reload finish
                // later.
                PopupMenuSelect(PopupMenuItems.Last());
            });
        }

        private void SetBarSubtitle()
        {
            IsSubTitleArrowVisible = IsConductor;
            // Shows the selected filter's title only on the "my visits" tab. The result is null if
            // no item is marked selected.
            BarSubTitle = IsMyVisitSelected ? PopupMenuItems.FirstOrDefault(x => x.IsSelected)?.Title : string.Empty;
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            // Does nothing after Initialize until OnDisappearing has cleared
            // _isSubscribtionInited.
            InitSubscribes();
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();

            // Only the list subscription is removed here. subscriptionById stays until the next
            // OpenStoreVisit replaces it.
            Unsubscribe(StoreVisitService, subscription);
            _isSubscribtionInited = false;
        }

        public override async Task OnStarted()
        {
            await base.OnStarted();
            Device.BeginInvokeOnMainThread(() =>
            {
                NavigationService.AddStubLoadingToDetail(PageBarType.NavigationBar);
            });
        }

        public override void Dispose()
        {
            base.Dispose();
            OnAddGrouping = null;
            OnRemoveGrouping = null;
        }

        public override async Task<bool> HandleClose()
        {
            // Closing this page returns to the dashboard when a menu view model exists. The method
            // reports the close as handled in both cases.
            if (NavigationService.MenuViewModel != null)
            {
                await NavigationService.MenuViewModel.OpenDashboard();
            }
            return true;
        }

        public override async Task LoadData()
        {
            await base.LoadData();
            try
            {
                // IsDataInitializing is cleared later by OnStoreVisitsLoaded, by
                // LoadAllStoreVisit, or here on failure.
                IsDataInitializing = true;
                // ClearData resets the all-visits Skip to 0, so the "all visits" load below
                // fetches the first page and replaces the list.
                await ClearData();

                // The static coloring used by ScoreToColorConverter is reloaded on every full
                // load.
                ScoreToColorConverter.CustomColoring = await AppService.GetScoreCustomColoringConfig();

                // On "my visits" nothing is returned here. The sync feeds the service's data set,
                // and results reach the list through OnStoreVisitsLoaded.
                if (IsMyVisitSelected)
                {
                    await StoreVisitService.SynchronizeAllAsync();
                }
                else
                {
                    await LoadAllStoreVisit();
                }
            }
            catch (Exception ex)
            {
                ex.TrackError();
                IsDataInitializing = false;
            }
        }

        private async Task LoadAllStoreVisit()
        {
            // The Skip value in the all-visits display options is read again on the main thread
            // below to tell a first page from a later one.
            var result = await StoreVisitService.GetAllStoreVisit();

            if (result != null && result.Count > 0)
            {
                IsDataInitializing = true;

                var svList = Mapper.Map<IList<StoreVisit>, IList<StoreVisitShortVm>>(result);

                // Marks items as belonging to the "all visits" tab; OnStoreVisitChanged keeps this
                // flag when it copies updates in.
                svList.ForEach(x => x.IsAllVisitsTab = true);

                Device.BeginInvokeOnMainThread(async () =>
                {
                    var options = await StoreVisitService.GetDisplayOptionsForAllSv();

                    // Skip 0 means a fresh load, so the list is replaced, grouping is removed and
                    // the detail pane is re-chosen. Example: LoadMoreData stored Skip 40 after 40
                    // rows, so the page is appended instead.
                    if (options.Skip == 0)
                    {
                        StoreVisitSource = new ObservableList<StoreVisitShortVm>(svList);
                        OnRemoveGrouping?.Invoke();
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            UpdateSplitPage();
                        });

                    }
                    else
                    {
                        StoreVisitSource.AddRange(svList);
                    }
                    IsDataAvailable = true;
                    // A page shorter than SV_ALL_PAGE_SIZE is treated as the last, which disables
                    // further load-more requests.
                    IsStoreVisitMoreLoadAvailable = svList.Count >= StoreVisitsDisplayingOptions.SV_ALL_PAGE_SIZE;
                    IsDataInitializing = false;
                    OnPropertyChanged(nameof(IsStoreVisitUpdating));
                });
            }
            else
            {
                // An empty later page keeps the rows already shown, so IsDataAvailable turns false
                // only when the list is still empty.
                if (StoreVisitSource.Count == 0)
                {
                    IsDataAvailable = false;
                }
                IsStoreVisitMoreLoadAvailable = false;
                IsDataInitializing = false;
                OnPropertyChanged(nameof(IsStoreVisitUpdating));

                Device.BeginInvokeOnMainThread(() =>
                {
                    UpdateSplitPage();
                });
            }

            // These run at once. On the non-empty path, the queued main-thread block that fills
            // the list may run after this point.
            IsStoreVisitMoreLoading = false;
            IsRefreshing = false;
        }

        public override Task TitleTap()
        {
            // Only conductors can open the filter menu from the title, which matches the subtitle
            // arrow shown in SetBarSubtitle.
            if (IsConductor)
            {
                IsMenuPopupVisible = !IsMenuPopupVisible;
            }

            return Task.CompletedTask;
        }

        private async Task LoadStoreVisits()
        {
            try
            {
                IsDataInitializing = true;
            }
            catch (Exception ex)
            {
                ex.TrackError();
                LoadStoreVisitFinished();
            }
        }

        private void LoadStoreVisitFinished()
        {
            // Resets every loading flag, derives IsDataAvailable from the current row count, and
            // re-chooses the detail pane only when no visit has been opened yet.
            IsStoreVisitMoreLoading = false;
            IsDataInitializing = false;

            IsDataAvailable = StoreVisitSource.Count != 0;
            IsRefreshing = false;
            OnPropertyChanged(nameof(IsStoreVisitUpdating));

            if (_openedStoreVisit == null)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    UpdateSplitPage();
                });
            }
        }

        public void RefreshData(object param = null)
        {
            // Returns while any load is running. Otherwise LoadData runs on the thread pool, and
            // its own catch handles failures.
            if (IsStoreVisitUpdating)
            {
                return;
            }

            Task.Run(async () =>
            {
                await LoadData();
            });
        }

        private async Task ClearData()
        {
            // Paging state is reset first, and the all-visits Skip is saved as 0. After that the
            // list is cleared and the loading stub is shown, queued on the main thread.
            IsStoreVisitMoreLoadAvailable = false;
            IsStoreVisitMoreLoading = false;
            IsDataAvailable = false;

            var displayingOptions = await StoreVisitService.GetDisplayOptionsForAllSv();
            displayingOptions.Skip = 0;
            await StoreVisitService.SaveDisplayOptionsForAllSv(displayingOptions);

            Device.BeginInvokeOnMainThread(async () =>
            {
                StoreVisitSource?.Clear();
                await NavigationService.AddStubLoadingToDetail(PageBarType.NavigationBar);
            });
        }

        public override void LoadMoreData()
        {
            // Returns when the last page was short or another load is running.
            if (!IsStoreVisitMoreLoadAvailable || IsStoreVisitUpdating)
            {
                return;
            }

            // Set before Task.Run, so a second call made at once already sees IsStoreVisitUpdating
            // as true and returns.
            IsStoreVisitMoreLoading = true;

            Task.Run(async () =>
            {
                try
                {
                    var displayingOptions = await StoreVisitService.GetDisplayOptionsForAllSv();
                    // The offset equals the rows already shown. Example: 40 rows makes Skip 40,
                    // and LoadAllStoreVisit then appends the next page.
                    displayingOptions.Skip = Math.Max(0, StoreVisitSource.Count);
                    await StoreVisitService.SaveDisplayOptionsForAllSv(displayingOptions);

                    await LoadAllStoreVisit();
                }
                catch (Exception ex)
                {
                    ex.TrackError();
                    // Clearing the flag lets a later load-more attempt run after a failure.
                    IsStoreVisitMoreLoading = false;
                }
            });
        }

        private void SelectStoreVisitTab(object param)
        {
            // "0" selects "my visits" and any other integer selects "all visits". A non-numeric
            // parameter changes nothing.
            if (int.TryParse(param.ToString(), out int value))
            {
                if (value == 0)
                {
                    SelectMyVisitTab();
                }
                else
                {
                    SelectAllVisitTab();
                }
                // A direct field write, so no OnSelectionChanged call and no change notification.
                _selectedStoreVisit = null;
            }
        }

        private void SelectMyVisitTab()
        {
            // Re-selecting the current tab does not reload. Switching tabs updates the toolbar and
            // subtitle through IsMyVisitSelected, then reloads off the main thread.
            if (IsMyVisitSelected)
            {
                return;
            }

            IsMyVisitSelected = true;
            Task.Run(async () =>
            {
                await LoadData();
            });
        }
        private void SelectAllVisitTab()
        {
            if (!IsMyVisitSelected)
            {
                return;
            }

            IsMyVisitSelected = false;
            Task.Run(async () =>
            {
                await LoadData();
            });
        }

        private async Task PopupMenuSelectCommandExecute(object param)
        {
            SvFilterViewItem item = null;

            // Accepts either a Xamarin list tap or the filter item itself.
            if (param is Xamarin.Forms.ItemTappedEventArgs tappedEventArgs)
            {
                item = (SvFilterViewItem)tappedEventArgs.Item;
            }
            else
            {
                item = param as SvFilterViewItem;
            }

            if (item == null)
            {
                return;
            }

            await PopupMenuSelect(item);
        }

        private async Task PopupMenuSelect(SvFilterViewItem item)
        {
            PopupMenuItems.ForEach(x => x.IsSelected = false);
            // Matched by Title, so the passed item can be a different instance with the same
            // title.
            PopupMenuItems.First(x => x.Title == item.Title).IsSelected = true;

            SetBarSubtitle();

            IsMenuPopupVisible = false;

            // The selected title is mapped onto three flags. Conduct sets OnlyMyVisits, receive
            // sets IAmReceiver, created sets IAmCreator, and All clears all three. A title
            // matching none of them leaves the options as they were, but they are still saved.
            var options = await StoreVisitService.GetDisplayOptions();
            if (item.Title == AppStrings.VisitsIConduct)
            {
                options.OnlyMyVisits = true;
                options.IAmReceiver = false;
                options.IAmCreator = false;
            }
            else if (item.Title == AppStrings.All)
            {
                options.OnlyMyVisits = false;
                options.IAmReceiver = false;
                options.IAmCreator = false;
            }
            else if (item.Title == AppStrings.VisitsIReceive)
            {
                options.OnlyMyVisits = false;
                options.IAmReceiver = true;
                options.IAmCreator = false;
            }
            else if (item.Title == AppStrings.VisitsICreated)
            {
                options.OnlyMyVisits = false;
                options.IAmReceiver = false;
                options.IAmCreator = true;
            }

            await StoreVisitService.SaveDisplayOptions(options);
            // InvalidateDisplayOptions is async void, so this method returns before the reload
            // finishes.
            InvalidateDisplayOptions();
        }

        private void InitSubscribes()
        {
            if (_isSubscribtionInited)
            {
                return;
            }

            AddApiStateListenerToService(StoreVisitService);

            // Delivers lists of mapped StoreVisitShortVm items, built from the service's
            // FilteredDataSetTemplate, to OnStoreVisitsLoaded.
            subscription = SubscribeOnList<BaseStoreVisit, StoreVisitShortVm>(StoreVisitService,
                OnStoreVisitsLoaded, template: StoreVisitService.FilteredDataSetTemplate);

            _isSubscribtionInited = true;
        }

        public override Task SetupToolBar()
        {
            // The toolbar is rebuilt from scratch each time. Sort is added for conductors, and
            // filter only on the "all visits" tab.
            ToolbarItems.Clear();

            if (IsConductor)
            {
                var sortItem = new ToolbarButtonItem
                {
                    Source = "bar_icon_sort.png",
                    OnTap = OpenSortPopup,
                    ItemAutomationId = "ToolbarButtonItemSort",
                    ItemAutomationName = AppStrings.SortStoreVisits
                };
                ToolbarItems.Add(sortItem);
            }

            if (!IsMyVisitSelected)
            {
                var filterItem = new ToolbarButtonItem
                {
                    Source = "bar_filter.png",
                    OnTap = () => OpenFilterCommand.Execute(null),
                    ItemAutomationName = AppStrings.FilterStoreVisits
                };

                ToolbarItems.Add(filterItem);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Declared async void so it fits the toolbar's OnTap action. The sorting provider is told
        /// which tab is active, and closing the dialog reloads the list.
        /// </summary>
        private async void OpenSortPopup()
        {
            var vm = await NavigationService.OpenModalAsync<SortingViewModel>(
                null,
                initVm =>
                {
                    initVm.SortingDataProvider =
                        new ZennoVex.ViewModels.Sorting.DataProvider.StoreVisitSortingDataProvider(initVm, IsMyVisitSelected);
                },
                null);
            if (vm != null)
            {
                vm.OnCloseCallback = _ =>
                {
                    InvalidateDisplayOptions();
                };
            }
        }

        private async Task OpenFilterPopup()
        {
            var vm = await NavigationService.OpenModalAsync<FilterStoreVisitsViewModel>();
            if (vm != null)
            {
                // After the filter dialog closes, the selection field is cleared and the list is
                // reloaded with the new options.
                vm.OnCloseCallback = _ =>
                {
                    _selectedStoreVisit = null;
                    InvalidateDisplayOptions();
                };
            }
        }

        private async void InvalidateDisplayOptions()
        {
            try
            {
                // "All visits" reloads page one through RefreshData, which returns if a load is
                // running. "My visits" clears the list, then InvalidateListeners makes the
                // subscription deliver the refiltered list to OnStoreVisitsLoaded.
                if (IsAllVisitSelected)
                {
                    RefreshData();
                }
                else
                {
                    await ClearData();

                    Task.Run(async () =>
                    {
                        await StoreVisitService.InvalidateListeners();
                    });
                }
            }
            catch (Exception ex)
            {
                ex.TrackError();
            }
        }

        private async void OnStoreVisitsLoaded(IList<StoreVisitShortVm> svList)
        {
            // Subscription pushes are ignored while the paged "all visits" list is shown, so it is
            // not overwritten.
            if (IsAllVisitSelected)
            {
                return;
            }

            var options = await StoreVisitService.GetDisplayOptions();

            if (svList != null)
            {
                svList.ForEach(x => x.IsAllVisitsTab = false);

                // Отображаем только сохраненные ВС.
                if (svList.Count > 0)
                {
                    // Visits without an Id are dropped, so only saved visits are shown.
                    svList = svList.Where(x => x.Id != null).ToList();

                    // Тут делаем группировку по датам
                    if (options.Sorting.SortType == Services.App.Models.Common.StoreVisitSortType.ScheduleDate)
                    {
                        // Groups by ScheduleDate, with a missing date grouped under the default
                        // DateTime. The list is rebuilt in group order, and each item gets its
                        // group's index and formatted date. Example: dates A, A, B give GroupKey
                        // 0, 0, 1.
                        var res = svList.GroupBy(g => g.ScheduleDate.GetValueOrDefault())
                            .Select(s => new ItemGroup<StoreVisitShortVm>(s.Key.ToDateTimeFormat(DateTimeFormatType.DateFormat),
                                s.Key.ToDateTimeFormat(DateTimeFormatType.DateFormat), s)).ToList();

                        var globalIndex = 0;
                        svList.Clear();
                        foreach (var group in res)
                        {
                            foreach (var item in group)
                            {
                                item.GroupKey = globalIndex;
                                item.GroupName = group.GroupKey;
                                svList.Add(item);
                            }

                            globalIndex++;
                        }
                    }
                }
            }

            Device.BeginInvokeOnMainThread(async () =>
            {
                IsDataInitializing = false;

                // A null list counts as no data.
                IsDataAvailable = svList?.Count > 0;

                var list = new ObservableList<StoreVisitShortVm>(svList);

                // An equal, non-empty sequence is merged into the existing instance, and the
                // method returns early. In that case grouping, the detail pane and the toolbar are
                // left untouched. An empty list always replaces the source.
                if (list.Count > 0 && list.SequenceEqual(StoreVisitSource))
                {
                    StoreVisitSource.Merge(list);
                    return;
                }
                else
                {
                    StoreVisitSource = list;
                    // Grouping is switched on only for schedule-date sorting on "my visits".
                    if (options.Sorting.SortType == Services.App.Models.Common.StoreVisitSortType.ScheduleDate && IsMyVisitSelected)
                    {
                        OnAddGrouping?.Invoke();
                    }
                    else
                    {
                        OnRemoveGrouping?.Invoke();
                    }
                }

                // The detail pane is re-chosen when nothing has been opened yet or the opened
                // visit is no longer in the new list.
                if (_openedStoreVisit == null || !svList.Contains(_openedStoreVisit))
                {
                    UpdateSplitPage();
                }

                await SetupToolBar();
            });
        }

        /// <summary>
        /// Callback of the single-visit subscription used on "all visits". It copies the mapped
        /// update onto the matching row, keeping that row's IsAllVisitsTab, and notifies every
        /// property. Updates for visits not in the list are ignored.
        /// </summary>
        private void OnStoreVisitChanged(IEnumerable<BaseStoreVisit> newdata)
        {
            if (IsMyVisitSelected)
            {
                return;
            }

            var updatedSv = newdata?.FirstOrDefault();
            if (updatedSv == null)
            {
                return;
            }

            var sv = Mapper.Map<BaseStoreVisit, StoreVisitShortVm>(updatedSv);

            var oldSv = this.StoreVisitSource?.FirstOrDefault(x => x.Id == sv.Id);
            if (oldSv != null)
            {
                sv.IsAllVisitsTab = oldSv.IsAllVisitsTab;
                oldSv.CopyPropertiesFrom(sv, false);
                oldSv.OnAllPropertiesChanged();
            }
        }

        private async Task SelectSv(object param)
        {
            // Taps are ignored while the list is loading or UpdateSplitPage is running.
            if (IsLoading || IsBusy)
            {
                return;
            }

            // A manual choice cancels the pending newly created visit, so UpdateSplitPage will not
            // prefer it later.
            newCreatedSv = null;

            // List taps come from the Syncfusion list, unlike the Xamarin tap args handled in
            // PopupMenuSelectCommandExecute.
            if (param is Syncfusion.ListView.XForms.ItemTappedEventArgs tappedEventArgs && tappedEventArgs.ItemData is StoreVisitShortVm storeVisit)
            {
                await OpenStoreVisit(storeVisit);
            }
        }

        private async Task CreateNewSv()
        {
            if (IsLoading || IsBusy)
            {
                return;
            }

            var createStoreVisitViewModel = await NavigationService.OpenModalAsync<CreateStoreVisitViewModel>();
            if (createStoreVisitViewModel != null)
            {
                // The created visit is remembered, and in landscape tablet mode the detail pane is
                // re-chosen so it can open that visit if it is already listed.
                createStoreVisitViewModel.OnCreated = (storeVisit, shouldOpened) =>
                {
                    newCreatedSv = Mapper.Map<StoreVisit, StoreVisitShortVm>(storeVisit);

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (DeviceService.IsLandscapeTabletMode)
                        {
                            UpdateSplitPage();
                        }
                    });
                };
            }
        }

        private async Task OpenStoreVisit(StoreVisitShortVm storeVisit)
        {
            if (storeVisit == null)
            {
                return;
            }

            // Only one per-visit subscription is kept, so the previous one is removed before
            // opening another visit.
            if (subscriptionById != null)
            {
                Unsubscribe(StoreVisitService, subscriptionById);
                subscriptionById = null;
            }

            if (DeviceService.IsLandscapeTabletMode)
            {
                SelectedStoreVisit = storeVisit;
            }

            // On "all visits", changes made on the summary page return through
            // OnStoreVisitChanged. On "my visits", the list subscription covers them.
            if (IsAllVisitSelected)
            {
                subscriptionById = SubscribeOnList<BaseStoreVisit>(StoreVisitService,
                    OnStoreVisitChanged, onlyChangedData: false, id: storeVisit.Id);
            }

            _openedStoreVisit = storeVisit;

            // The summary page receives the visit Id, its conduct and edit permissions, its form
            // name as title, and a close callback.
            await NavigationService.OpenAsync<StoreVisitSummaryViewModel>(storeVisit.Id,
                targetVm =>
                {
                    targetVm.IsConductorMode = storeVisit.CanBeConductedByCurrentUser();
                    targetVm.IsEditMode = storeVisit.CanBeEditedByCurrentUser();
                    targetVm.Title = storeVisit.CustomFormName;
                    targetVm.OnCloseCallback = OnSummaryClosed;
                }
            );
        }

        private void OnSummaryClosed(object param)
        {
            // Outside landscape tablet mode the selection is cleared on close. In tablet mode it
            // is kept because the detail pane still shows the visit.
            if (!DeviceService.IsLandscapeTabletMode)
            {
                SelectedStoreVisit = null;
            }
        }

        public async void UpdateSplitPage()
        {
            // Returns when inactive or already busy. IsBusy is set and then cleared in finally, so
            // a call made while one is running returns early.
            if (IsLoading || IsBusy || !IsActive)
            {
                return;
            }

            IsBusy = true;

            try
            {
                // Runs only in landscape tablet mode while this list is the active menu.
                if (!DeviceService.IsLandscapeTabletMode || NavigationService.ActiveMenuType != GetType())
                {
                    return;
                }

                StoreVisitShortVm firstSv = null;
                var options = IsMyVisitSelected ? await StoreVisitService.GetDisplayOptions() : await StoreVisitService.GetDisplayOptionsForAllSv();

                // The choice order is: the newly created visit, then the current selection found
                // in the fresh list, then, under schedule-date sort, the first visit dated today
                // or earlier, then the first row. Example: with schedule-date sort, dates
                // [tomorrow, today] pick today.
                if (newCreatedSv != null)
                {
                    // Если добавили ВС, который должен открыться - то открываем его
                    firstSv = StoreVisitSource?.FirstOrDefault(x => x.Id == newCreatedSv.Id);
                }
                else if (SelectedStoreVisit != null)
                {
                    // Если данные перезагрузились и открыт ВС - пытеаемся найти его в свежей порции
                    firstSv = StoreVisitSource?.FirstOrDefault(x => x.Id == SelectedStoreVisit.Id);
                }
                else if (options.Sorting.SortType == Services.App.Models.Common.StoreVisitSortType.ScheduleDate)
                {
                    // Нужно открыть ВС на текущую дату либо самый первый из предыдущих (сортируем по убыванию предыдущих дат)
                    // Сортировка осуществляется в режиме сортировки по датам!
                    firstSv = StoreVisitSource?.FirstOrDefault(x => x.ScheduleDate <= DateTime.Today);
                }

                if (firstSv == null)
                {
                    firstSv = StoreVisitSource?.FirstOrDefault();
                }

                if (firstSv != null)
                {
                    await OpenStoreVisit(firstSv);
                }
                else
                {
                    // With an empty list the detail pane shows an empty stub, and the selection
                    // field is cleared without notification.
                    await NavigationService.AddStubEmptyToDetail(StubEmptyDetailTypes.Empty, PageBarType.None);
                    _selectedStoreVisit = null;
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        public override void OrientationChanged()
        {
            base.OrientationChanged();
            // Entering landscape tablet mode restores the last opened visit as the selection;
            // other modes clear it. UpdateSplitPage then returns unless the layout is landscape
            // tablet.
            SelectedStoreVisit = DeviceService.IsLandscapeTabletMode ? _openedStoreVisit : null;
            UpdateSplitPage();
        }
    }
}
