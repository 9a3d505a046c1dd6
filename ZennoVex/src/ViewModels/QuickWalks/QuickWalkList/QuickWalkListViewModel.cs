/*
 * Backs the quick-walk list screen. It loads the saved display options (filter, sort and search),
 * subscribes to the quick-walk service's filtered list, and applies each delivered list on the
 * main thread. Each delivery either replaces the observable source or merges into it. Changing the
 * filter, sort or search saves the options and asks the service to notify its listeners again;
 * that marks the next delivery as a full replace. In landscape tablet mode it also drives a split
 * view: it tracks a selected quick walk and opens its creation page or summary beside the list, or
 * shows an empty stub. Selection and grouping changes reach the view through callback actions,
 * which Dispose clears.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using AutoMapper;
using Newtonsoft.Json.Linq;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models;
using ZennoVex.Models.QuickWalks;
using ZennoVex.Services.App.Models;
using ZennoVex.Services.App.Models.QuickWalks;
using ZennoVex.Services.App.Services;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.QuickWalks;
using ZennoVex.Services.Utilities.Device;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.MainPage;
using ZennoVex.ViewModels.MainPage.StubPages;
using ZennoVex.ViewModels.QuickWalks.Begin;
using ZennoVex.ViewModels.QuickWalks.Create;
using ZennoVex.ViewModels.QuickWalks.Summary;
using ZennoVex.ViewModels.Sorting;
using ZennoVex.ViewModels.Sorting.DataProvider;
using Xamarin.Forms;

namespace ZennoVex.ViewModels.QuickWalks.QuickWalkList
{
    public class QuickWalkListViewModel : CachingBaseViewModel
    {
        /// <summary>
        /// Holds the list shown by the view. When display options are invalidated it is replaced
        /// with a new collection; otherwise each delivery is merged into it.
        /// </summary>
        private ObservableCollection<QuickWalkVm> _quickWalkSource = new ObservableCollection<QuickWalkVm>();
        private QuickWalkVm _selectedQuickWalk;
        /// <summary>
        /// Serialises reads and writes of the selection, which are reached from main-thread
        /// callbacks and from delayed continuations.
        /// </summary>
        private object _selectionLocker = new object();
        private string _searchTerm = string.Empty;
        private QuickWalkDisplayOptionsVm _quickWalkDisplayOption;

        /// <summary>
        /// Set while the user is typing a search term. Cleared when the next list arrives or when
        /// search is tapped.
        /// </summary>
        bool _isSearchKeyboardLock = false;
        /// <summary>
        /// True while the begin-quick-walk page is open, so that UpdateSplitPage does not open a
        /// detail page over it.
        /// </summary>
        bool isCreating = false;

        /// <summary>
        /// Search throttling token. Each Search call swaps in a fresh source and cancels the
        /// previous one.
        /// </summary>
        CancellationTokenSource _throttleCts = new CancellationTokenSource();

        /// <summary>
        /// Starts true, so the first delivered list replaces the source instead of being merged
        /// into it.
        /// </summary>
        public bool IsDisplayOptionsInvalidated { get; set; } = true;
        
        IQuickWalkService QuickWalkService => Locator.Current.GetService<IQuickWalkService>();

        ILocationService LocationService => Locator.Current.GetService<ILocationService>();

        /// <summary>
        /// Элементы 
        /// </summary>
        public ObservableCollection<QuickWalkVm> QuickWalkSource
        {
            get => _quickWalkSource;
            set
            {
                _quickWalkSource = value;
                OnPropertyChanged(nameof(QuickWalkSource));
            }
        }

        public QuickWalkVm SelectedQuickWalk
        {
            get
            {
                lock (_selectionLocker)
                {
                    // The selection is exposed only in landscape tablet mode; in other modes the
                    // getter returns null even when a value is stored.
                    return DeviceService.IsLandscapeTabletMode ? _selectedQuickWalk : null;
                }
            }
            set
            {
                lock (_selectionLocker)
                {
                    _selectedQuickWalk = value;

                    // The callback is posted to the main thread, so it runs after the lock is
                    // released and receives the value stored at that point.
                    Device.BeginInvokeOnMainThread(() => OnSelectionChanged?.Invoke(_selectedQuickWalk));
                }
            }
        }

        public QuickWalkDisplayOptionsVm QuickWalkDisplayOptions
        {
            get => _quickWalkDisplayOption;
            set
            {
                _quickWalkDisplayOption = value;
                OnPropertyChanged(nameof(QuickWalkDisplayOptions));
            }
        }

        public bool IsCreatingQwAvailible => PermissionService.HasPermissionsForCreateQuickWalk();

        /// <summary>
        /// Plain text searching
        /// </summary>
        public string SearchTerm
        {
            get => _searchTerm;
            set
            {
                // Identical text is ignored, so the throttle is not restarted.
                if (_searchTerm == value) return;

                _searchTerm = value;
                IsSearchKeyboardLock = true;
                Search();
                OnPropertyChanged(nameof(SearchTerm));
            }
        }

        public bool IsSearchKeyboardLock
        {
            get => _isSearchKeyboardLock;
            set
            {
                _isSearchKeyboardLock = value;
                OnPropertyChanged(nameof(IsSearchKeyboardLock));
            }
        }

        /// <summary>
        /// Gets command to open modal that displays quick walk filtering fields.
        /// </summary>
        public ICommand OpenFilterCommand => new LockedCommand(OpenFilter);
        /// <summary>
        /// Gets command to open modal that displays quick walk sorting settings.
        /// </summary>
        public ICommand OpenSortCommand => new LockedCommand(OpenSort);
        /// <summary>
        /// Gets command to open new single upload quick walk page
        /// </summary>
        public ICommand CreateNewQwCommand => new LockedCommand(CreateNewQw);
        /// <summary>
        /// Gets command to navigate to the quick walk summary
        /// </summary>
        public ICommand OpenQuickWalkCommand => new LockedCommand(OnQuickWalkTapped);
        /// <summary>
        /// Gets text searching command
        /// </summary>
        public ICommand SearchTapCommand => new LockedCommand(SearchTap);

        public Action<QuickWalkVm> OnSelectionChanged { get; set; }
        public Action OnRemoveGrouping { get; set; }
        public Action OnAddGrouping { get; set; }

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);

            Device.BeginInvokeOnMainThread(() =>
            {
                // Shows a loading placeholder in the detail area until data arrives.
                NavigationService.AddStubLoadingToDetail(PageBarType.NavigationBar);
            });
        }

        public override async Task OnStarted()
        {
            await base.OnStarted();

            AddApiStateListenerToService(QuickWalkService);
            AddApiStateListenerToService(LocationService);

            // OnQuickWalksLoaded receives each mapped list built from the service's filtered data
            // set template.
            this.SubscribeOnList<QuickWalk, QuickWalkVm>(QuickWalkService, OnQuickWalksLoaded, null, QuickWalkService.FilteredDataSetTemplate);
        }

        public override void Dispose()
        {
            base.Dispose();

            // Drops the view's handlers so this view model no longer holds them.
            OnSelectionChanged = null;
            OnAddGrouping = null;
            OnRemoveGrouping = null;
        }

        /// <inheritdoc cref="BaseViewModel.HandleClose"/>
        public override async Task<bool> HandleClose()
        {
            // Closing the list navigates to the dashboard and reports the close as handled.
            await NavigationService.MenuViewModel.OpenDashboard();
            return true;
        }

        /// <summary>
        /// Runs for every list the subscription delivers. Data is prepared off the main thread,
        /// then grouping, the source collection and the selection are updated on it.
        /// </summary>
        private async void OnQuickWalksLoaded(IList<QuickWalkVm> newData)
        {
            // If this is a new quick walk, then it may be that there are not results anymore in this
            // display options. In that case, we should remove the filtering and show all
            if (!QuickWalkService.IsSynchronizing
                && newData.Count == 0
                && QuickWalkDisplayOptions?.Creator != null
                && string.IsNullOrEmpty(QuickWalkDisplayOptions.SearchTerm))
            {
                // Fires when the list is empty, no sync is running, a creator filter is set and
                // there is no search term. The creator filter is dropped and the options are
                // re-saved, which triggers a fresh delivery, so this one is discarded.
                var options = await QuickWalkService.GetDisplayOptions();
                options.Creator = null;
                QuickWalkDisplayOptions =
                    Mapper.Map<QuickWalkDisplayOptions, QuickWalkDisplayOptionsVm>(options);

                InvalidateDisplayOptions(QuickWalkDisplayOptions);
                return;
            }
            
            // True when the list switches between empty and non-empty, e.g. from 0 items to 3 or
            // from 3 items to 0.
            bool shouldUpdateSplitPage = QuickWalkSource.Count > 0 && newData.Count == 0
                 || (QuickWalkSource.Count == 0 && newData.Count > 0);
            
            QuickWalkVm beingCreatedQwFromMenu = null;
            var localQw = newData.Where(x => x.IsLocal);
            if (localQw.Any())
            {
                // Picks the local quick walk with the latest CreatedAt. It is treated as the one
                // just created from the menu.
                beingCreatedQwFromMenu = localQw.Aggregate((QuickWalkVm curMax, QuickWalkVm x) => (curMax == null || x.CreatedAt > curMax.CreatedAt) ? x : curMax);
            }
            var selectedItem = this.SelectedQuickWalk;
            // A local item that is not yet in the source becomes the selection.
            if (beingCreatedQwFromMenu != null && !QuickWalkSource.Contains(beingCreatedQwFromMenu))
            {
                selectedItem = beingCreatedQwFromMenu;
            }
            else
            {
                // Become online handling
                if (selectedItem?.IsLocal == true && !newData.Contains(selectedItem))
                {
                    // When a selected local item is no longer delivered, the item with the same
                    // title is selected instead.
                    var newOnline = newData.FirstOrDefault(x => x.Title == selectedItem.Title);
                    if (newOnline != null)
                    {
                        selectedItem = newOnline;
                    }
                }
            }

            Device.BeginInvokeOnMainThread(async () =>
            {
                // Both counts are read before the source is updated. Going from more than one item
                // to exactly one removes grouping; going from one to more than one adds it.
                if (QuickWalkSource.Count() > 1 && newData.Count() == 1)
                {
                    OnRemoveGrouping?.Invoke();
                }
                else if (QuickWalkSource.Count() == 1 && newData.Count() > 1)
                {
                    OnAddGrouping?.Invoke();
                }

                // The null check only guards this line; earlier lines already read newData.Count.
                IsDataAvailable = newData?.Count > 0;

                // After an options change the whole source is rebuilt; otherwise the new list is
                // merged into the existing one.
                if (IsDisplayOptionsInvalidated)
                {
                    QuickWalkSource = new ObservableCollection<QuickWalkVm>(newData);
                    IsDisplayOptionsInvalidated = false;
                }
                else
                {
                    QuickWalkSource.Merge(newData);
                }

                // If the list did not switch between empty and non-empty and the selection is
                // still delivered, the item is reselected after 500 ms. Otherwise the split page
                // is rebuilt after 500 ms.
                if (!shouldUpdateSplitPage && newData.Contains(selectedItem))
                {
                    await Task.Delay(500);

                    if (QuickWalkSource.Contains(selectedItem))
                        SelectedQuickWalk = QuickWalkSource.FirstOrDefault(x => x.Id == selectedItem?.Id);
                    }
                    else
                    {
                        await Task.Delay(500);
                        UpdateSplitPage();
                    }

                // Clears the initializing and keyboard-lock flags once the list has been applied.
                IsDataInitializing = false;
                IsSearchKeyboardLock = false;
            });
        }

        public override async Task LoadData()
        {
            await base.LoadData();

            // Display options are loaded before synchronization starts. Sync runs without being
            // awaited and its results arrive through the subscription.
            var displayOptions = await QuickWalkService.GetDisplayOptions();
            QuickWalkDisplayOptions = Mapper.Map<QuickWalkDisplayOptions, QuickWalkDisplayOptionsVm>(displayOptions);

            Task.Run(QuickWalkService.LaunchQuickWalksSynchronization);
        }

        /// <summary>
        /// Update split view if orientation changed
        /// </summary>
        public override void OrientationChanged()
        {
            base.OrientationChanged();

            // Raised because the SelectedQuickWalk getter depends on orientation.
            OnPropertyChanged(nameof(SelectedQuickWalk));

            Device.BeginInvokeOnMainThread(async () =>
            {
                await Task.Delay(500);
                UpdateSplitPage();
            });
        }

        private async Task OpenFilter()
        {
            var modal = await NavigationService.OpenModalAsync<FilterQuickWalkViewModel>();
            // On close, the filter modal passes its result to InvalidateDisplayOptions.
            modal.OnCloseCallback = InvalidateDisplayOptions;
        }

        private async Task OpenSort()
        {
            var modal = await NavigationService.OpenModalAsync<SortingViewModel>(null, initVm =>
            {
                initVm.SortingDataProvider = new QuickWalkSortingDataProvider(initVm);
            });

            // Ignores the callback argument and reloads the stored options from the service before
            // invalidating.
            modal.OnCloseCallback = async o =>
            {
                var options = await QuickWalkService.GetDisplayOptions();
                QuickWalkDisplayOptions = Mapper.Map<QuickWalkDisplayOptions, QuickWalkDisplayOptionsVm>(options);
                InvalidateDisplayOptions(QuickWalkDisplayOptions);
            };
        }

        /// <summary>
        /// Does nothing unless given a QuickWalkDisplayOptionsVm, null included. Otherwise it saves
        /// the options, asks listeners to refresh on a background task, and flags the next delivery
        /// as a full replace.
        /// </summary>
        private async void InvalidateDisplayOptions(object options)
        {
            if (options is QuickWalkDisplayOptionsVm viewModel)
            {
                QuickWalkDisplayOptions = viewModel;

                await QuickWalkService.SaveDisplayOptions(Mapper.Map<QuickWalkDisplayOptionsVm, QuickWalkDisplayOptions>(QuickWalkDisplayOptions));
                Task.Run(async () => await QuickWalkService.InvalidateListeners());

                IsDisplayOptionsInvalidated = true;
            }
        }

        private async Task CreateNewQw()
        {
            var newQvm = await NavigationService.OpenAsync<BeginQuickWalkViewModel>();
            // The flag is set only after navigation completes and is cleared by the page's close
            // callback.
            isCreating = true;
            newQvm.OnCloseCallback = o =>
            {
                isCreating = false;
            };
        }

        private void Search()
        {
            // Debounce: the previous delay is cancelled and a new 1000 ms delay starts. The
            // continuation runs only if that delay completes. Typing at 0 ms and again at 300 ms
            // cancels the first delay, so one save happens at about 1300 ms.
            var cts = Interlocked.Exchange(ref _throttleCts, new CancellationTokenSource());
            cts.Cancel();
            Task.Delay(TimeSpan.FromMilliseconds(1000), _throttleCts.Token)
                .ContinueWith(async (x) =>
                {
                    // Reads SearchTerm when the continuation runs, so the latest text is saved.
                    QuickWalkDisplayOptions.SearchTerm = SearchTerm;
                    await QuickWalkService.SaveDisplayOptions(Mapper.Map<QuickWalkDisplayOptionsVm, QuickWalkDisplayOptions>(QuickWalkDisplayOptions));
                    Task.Run(async () => await QuickWalkService.InvalidateListeners());
                }, CancellationToken.None, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext());
        }

        void SearchTap()
        {
            // Tapping search unlocks the keyboard and restarts the 1000 ms throttle.
            IsSearchKeyboardLock = false;
            Search();
        }

        private async Task OnQuickWalkTapped(object param)
        {
            // Only Syncfusion item-tapped arguments whose item is a QuickWalkVm open a quick walk.
            if (param is Syncfusion.ListView.XForms.ItemTappedEventArgs itemData
                && itemData.ItemData is QuickWalkVm item)
            {
                await OpenQuickWalk(item);
            }
        }

        private async Task OpenQuickWalk(QuickWalkVm quickWalk)
        {
            // Skips null and the item already selected. Outside landscape tablet mode the getter
            // returns null, so the same item can be reopened there.
            if (quickWalk == null || Equals(SelectedQuickWalk, quickWalk)) return;

            isCreating = false;
            
            SelectedQuickWalk = quickWalk;

            // Quick walks in the NotCreated status open the creation page with their settings
            // copied in; all others open the summary.
            if (quickWalk.Status == QuickWalkStatusVm.NotCreated)
            {
                // open single upload page
                await NavigationService.OpenAsync<CreateQuickWalkViewModel>(quickWalk.Id, initVm =>
                {
                    initVm.QuickWalkTitle = quickWalk.Title;
                    initVm.QuickWalkLocation = quickWalk.Location;
                    initVm.User = quickWalk.User;
                    initVm.NotifyRecieverOnTaskAssigned = quickWalk.NotifyRecieverOnTaskAssigned;
                    initVm.NotifyCreatorOnTaskCompleted = quickWalk.NotifyCreatorOnTaskCompleted;
                    initVm.AutoNudge = quickWalk.AutoNudge;
                    initVm.AutoNudgeDays = quickWalk.AutoNudgeDays;
                    initVm.NotifyOwnerIfOverdue = quickWalk.NotifyOwnerIfOverdue;
                    initVm.NotifyOwnerOnDistribution = quickWalk.NotifyOwnerOnDistribution;
                    initVm.NotifyReceiverOnDistribution = quickWalk.NotifyReceiverOnDistribution;
                    initVm.QTRole = quickWalk.Role;
                    initVm.User = quickWalk.User;
                });
            }
            else
            {
                // open summary
                await NavigationService.OpenAsync<SummaryQuickWalkViewModel>(quickWalk, initVm =>
                {
                    // The summary opens in edit mode only for a synced quick walk that has drafts.
                    initVm.ShouldOpenEdit = quickWalk.DraftCount > 0 && !quickWalk.IsLocal;
                    initVm.OnCloseCallback = OnSummaryClosed;
                    initVm.AlwaysNotifyClose = true;
                });
            }
        }

        private void OnSummaryClosed(object param)
        {
            // Outside landscape tablet mode, closing the summary clears the stored selection.
            if (!DeviceService.IsLandscapeTabletMode)
                SelectedQuickWalk = null;
        }
        public void UpdateSplitPage()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Does nothing unless the device is in landscape tablet mode, this list is the
                // active menu, and no quick walk is being created.
                if (!DeviceService.IsLandscapeTabletMode 
                    || NavigationService.ActiveMenuType != GetType()
                    || isCreating)
                    return;

                QuickWalkVm item;

                // Keeps the current selection if it is still in the source; otherwise the first
                // item is used. With no items, the selection is cleared and an empty stub is
                // shown.
                if (SelectedQuickWalk != null
                    && QuickWalkSource.Contains(SelectedQuickWalk))
                {
                    item = SelectedQuickWalk;
                }
                else
                {
                    item = QuickWalkSource.FirstOrDefault();
                }

                if (item != null)
                {
                    await OpenQuickWalk(item);
                }
                else
                {
                    SelectedQuickWalk = null;
                    await NavigationService.AddStubEmptyToDetail(
                        StubEmptyDetailTypes.Empty,
                        PageBarType.None
                        );
                }
            });
        }
    }
}
