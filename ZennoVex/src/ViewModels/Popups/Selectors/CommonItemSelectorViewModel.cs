/*
 * A popup view model that shows a searchable list of name/data items supplied by an
 * ISelectorDataProvider passed in as navigation data. Initialize must run first to store the
 * provider. LoadData fetches items through the provider's load delegate, and OnDataChanged
 * rebuilds the shared _itemsSource (default value first, then the data), whether it is called from
 * LoadData or from a synchronization subscription. Setting SearchTerm reruns SearchItems, which
 * either copies the whole source into Items on the main thread or, after a throttle delay, passes
 * a snapshot to the provider's search delegate, with each newer search cancelling the older one.
 * Tapping an item closes the popup with that item unless an update callback handles it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Resources;
using ZennoVex.Services.App.Services;
using ZennoVex.Services.App.Subscriptions;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Popups.Selectors.DataProvider;
using ZennoVex.ViewModels.Popups.Selectors.Models;
using Xamarin.Forms;

namespace ZennoVex.ViewModels.Popups.Selectors
{
    /// <summary>
    /// Subclasses customise the shown list through OnDataModify and the tap behaviour through
    /// ItemSelected.
    /// </summary>
    public class CommonItemSelectorViewModel : CachingBaseViewModel
    {
        private ImageSource _barImage = "";
        private bool _isSearching;
        private bool _searchEnabled = true;

        /// <summary>
        /// Guards IsSearching because the search continuation and its catch block can set it away
        /// from the main thread.
        /// </summary>
        private readonly object _lockerIsSearching = new object();

        private string _emptyListPlaceholder = string.Empty;
        private bool _isNoDataFoundVisible;
        private ObservableCollection<INameDataVm> _items = new ObservableCollection<INameDataVm>();
        private string _searchTerm = string.Empty;
        private bool _subscribed;
        private readonly object _subscribedLocker = new object();
        /// <summary>
        /// Guards _itemsSource and the replacement of Items, since OnDataChanged can run from
        /// subscription callbacks while a search continuation is copying the source.
        /// </summary>
        private readonly object _itemSourceLocker = new object();
        private bool _hasNotifyUserSwitch;
        private bool _needNotifyUser;

        public string _errorMessage = AppStrings.Error;
        /// <summary>
        /// Last term that got past the guards in SearchItems; a repeat of the same non-blank term
        /// is skipped.
        /// </summary>
        private string previousSearch;

        protected ISelectorDataProvider DataProvider;
        /// <summary>
        /// Full unfiltered list; both the empty-term view and searches work on copies of it, never
        /// on Items directly.
        /// </summary>
        protected List<INameDataVm> _itemsSource = new List<INameDataVm>();

        /// <summary>
        /// Source of the newest pending search; each new search swaps in its own source and cancels
        /// the one it replaces, so only the latest term's results reach Items.
        /// </summary>
        private CancellationTokenSource _throttleCts = new CancellationTokenSource();

        public ImageSource BarImage
        {
            get => _barImage;
            set
            {
                _barImage = value;
                OnPropertyChanged(nameof(BarImage));
            }
        }

        public bool SearchEnabled
        {
            get => _searchEnabled;
            set
            {
                _searchEnabled = value;
                OnPropertyChanged(nameof(SearchEnabled));
            }
        }

        public bool IsSearching
        {
            get
            {
                lock (_lockerIsSearching)
                {
                    return _isSearching;
                }
            }
            set
            {
                lock (_lockerIsSearching)
                {
                    // Equal values return early, so no PropertyChanged is raised for them.
                    if (_isSearching == value)
                    {
                        return;
                    }
                    _isSearching = value;
                    OnPropertyChanged(nameof(IsSearching));
                }
            }
        }

        public string EmptyListPlaceholder
        {
            get => _emptyListPlaceholder;
            set
            {
                _emptyListPlaceholder = value;
                OnPropertyChanged(nameof(EmptyListPlaceholder));
            }
        }

        public bool IsNoDataFoundVisible
        {
            get => _isNoDataFoundVisible;
            set
            {
                _isNoDataFoundVisible = value;
                OnPropertyChanged(nameof(IsNoDataFoundVisible));
            }
        }

        /// <summary>
        /// A non-blank term shorter than this is ignored: with 3, typing "ab" leaves Items
        /// unchanged and "abc" searches; the default 0 lets any length search.
        /// </summary>
        public long SearchTermMinLength { get; set; }

        public ObservableCollection<INameDataVm> Items
        {
            get => _items;
            set
            {
                _items = value;
                OnPropertyChanged(nameof(Items));
            }
        }

        public string SearchTerm
        {
            get => _searchTerm;
            set
            {
                // Assigning the same term returns before SearchItems, so it does not start another
                // search.
                if (_searchTerm == value)
                    return;

                _searchTerm = value;
                OnPropertyChanged(nameof(SearchTerm));
                SearchItems();
            }
        }

        /// <summary>
        /// Set by SubscribeSelector; when true, LoadData leaves list updates to the subscription
        /// callback instead of calling OnDataChanged itself.
        /// </summary>
        public bool Subscribed
        {
            get
            {
                lock (_subscribedLocker)
                {
                    return _subscribed;
                }
            }
            set
            {
                lock (_subscribedLocker)
                {
                    _subscribed = value;
                }
            }
        }

        public INameDataVm DefaultValue { get; set; }

        public string ErrorMessage
        {
            get => _errorMessage;
            set
            {
                _errorMessage = value;
                OnPropertyChanged(nameof(ErrorMessage));
            }
        }

        public bool HasNotifyUserSwitch
        {
            get => _hasNotifyUserSwitch;
            set
            {
                _hasNotifyUserSwitch = value;
                OnPropertyChanged(nameof(HasNotifyUserSwitch));
            }
        }

        public bool NeedNotifyUser
        {
            get => _needNotifyUser;
            set
            {
                _needNotifyUser = value;
                OnPropertyChanged(nameof(NeedNotifyUser));
            }
        }

        public bool IsSpinnerVisible => IsLoading || IsSearching;

        public ICommand ItemSelectCommand => new Command(ItemSelected);

        public CommonItemSelectorViewModel()
        {
            IsCancelBtnVisible = true;
            IsSaveBtnVisible = false;
            // Ties IsSpinnerVisible to IsLoading and IsSearching, since it is computed from them
            // and has no setter of its own.
            this.RedeliverPropertyChanges(nameof(IsSpinnerVisible), nameof(IsLoading), nameof(IsSearching));
        }

        /// <summary>
        /// Must run before LoadData or any search: it stores the provider and its DefaultValue, and
        /// throws InvalidDataException when navigationData is null or not an ISelectorDataProvider.
        /// </summary>
        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);
            IsDataAvailable = true;
            IsNoDataFoundVisible = false;
            if (navigationData != null)
            {
                if (navigationData is ISelectorDataProvider vm)
                {
                    DataProvider = vm;
                    DefaultValue = vm.DefaultValue;
                    return;
                }
            }
            throw new InvalidDataException("Navigation data should implement ISelectorDataProvider");
        }

        public void SubscribeSelector<TDomain, TVm>(ISynchronizationService service,
            DataSetTemplate template = null, params string[] ids) where TVm : INameDataVm
        {
            // Set before subscribing so that a LoadData running afterwards does not also push its
            // own result into OnDataChanged.
            Subscribed = true;
            this.SubscribeOnList<TDomain, TVm>(service, OnDataChanged, template, false, ids);
        }

        /// <summary>
        /// Single-id overload: the subscribed value is itself an IList&lt;TVm&gt; and goes straight
        /// to OnDataChanged.
        /// </summary>
        public void SubscribeSelector<TDomain, TVm>(ISynchronizationService service,
            string id, DataSetTemplate template = null) where TVm : INameDataVm
        {
            Subscribed = true;
            this.Subscribe<TDomain, IList<TVm>>(service, OnDataChanged, id, template);
        }

        public override async Task LoadData()
        {
            await base.LoadData();
            lock (_itemSourceLocker)
            {
                // The loading state is shown only when the source is still empty; if a
                // subscription has already filled it, the existing list stays visible.
                IsLoading = !_itemsSource.Any();
            }

            try
            {
                var items = await DataProvider.LoadDataDelegate();
                IsDataAvailable = true;
                IsLoading = false;

                // A null result from the delegate passes null, which leaves a source holding only
                // the default value, if there is one.
                if (!Subscribed) OnDataChanged(items?.ToList());
            }
            catch (Exception ex)
            {
                // Load errors are tracked, not rethrown; the finally block still clears IsLoading.
                ex.TrackError();
            }
            finally
            {
                IsDataAvailable = true;
                IsLoading = false;
            }
        }

        /// <summary>
        /// Rebuilds the source from scratch: default value D and data [A, B] give [D, A, B]. The
        /// current term is then reapplied through SearchItems.
        /// </summary>
        public void OnDataChanged<TVm>(IList<TVm> dataItems) where TVm : INameDataVm
        {
            //List with data was changed and we are locking the changes for itemSource
            lock (_itemSourceLocker)
            {
                _itemsSource = new List<INameDataVm>();
            }

            var defaultValue = DataProvider?.DefaultValue;

            if (defaultValue != null)
            {
                lock (_itemSourceLocker)
                {
                    _itemsSource.Add(defaultValue);
                }
            }

            if (dataItems != null)
            {
                lock (_itemSourceLocker)
                {
                    _itemsSource.AddRange(dataItems.Cast<INameDataVm>());
                }
            }
            // Without this reset, a non-blank term equal to the last one would stop at the
            // duplicate check and the new data would never be filtered.
            previousSearch = null;
            SearchItems();
        }

        private void SearchItems()
        {
            // Short terms return before previousSearch is updated, so the same term is checked
            // again once it is long enough.
            if (!string.IsNullOrWhiteSpace(SearchTerm) && SearchTerm.Length < SearchTermMinLength)
            {
                return;
            }

            // Blank terms always pass this check, so clearing the term always rebuilds the full
            // list.
            if (!string.IsNullOrWhiteSpace(SearchTerm) && SearchTerm == previousSearch)
            {
                return;
            }

            previousSearch = SearchTerm;

            try
            {
                if (DataProvider == null)
                {
                    return;
                }

                lock (_itemSourceLocker)
                {
                    IsDataAvailable = _itemsSource.Any();
                }

                // A whitespace-only term such as "  " passes both guards but is not empty, so it
                // goes to the provider's search delegate rather than showing the full list.
                if (string.IsNullOrEmpty(SearchTerm))
                {
                    // Items is bound to the UI, so it is replaced on the main thread; OnDataModify
                    // edits a copy, which leaves _itemsSource untouched.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        lock (_itemSourceLocker)
                        {
                            Items = new ObservableCollection<INameDataVm>();

                            var newItemList = new List<INameDataVm>(_itemsSource);
                            OnDataModify(newItemList);

                            Items = new ObservableCollection<INameDataVm>(newItemList);
                            IsNoDataFoundVisible = !Items.Any();
                        }
                    });
                }
                else
                {
                    // A remote search waits 500 ms, so fast typing sends one request; a local
                    // search uses a delay of 0 but still takes the same cancellation path.
                    var delayTime = DataProvider.IsLocalSearch ? 0 : 500;
                    var cts = new CancellationTokenSource();
                    // Exchange installs the new source and cancels the previous one in one atomic
                    // step. If "ab" and then "abc" are typed within 500 ms, the delay for "ab"
                    // ends Canceled, and OnlyOnRanToCompletion skips its continuation.
                    Interlocked.Exchange(ref _throttleCts, cts).Cancel();
                    var token = cts.Token;
                    // The continuation runs on the caller's synchronization context when there is
                    // one, otherwise on the current scheduler.
                    Task.Delay(TimeSpan.FromMilliseconds(delayTime), token)
                       .ContinueWith(async x =>
                        {
                            // The spinner is shown only for non-local searches.
                            IsSearching = !DataProvider.IsLocalSearch;

                            List<INameDataVm> list;

                            lock (_itemSourceLocker)
                            {
                                // A snapshot is taken under the lock, so OnDataChanged can replace
                                // the source while the search is awaited.
                                list = new List<INameDataVm>(_itemsSource);
                            }

                            try
                            {
                                // SearchTerm is read when the continuation runs. Cancellation is
                                // checked after the await and again on the main thread, because a
                                // newer term may arrive in between; stale results are dropped, and
                                // the newer search takes over IsSearching.
                                var items = await DataProvider.SearchItemsDelegate(SearchTerm, list);
                                if (token.IsCancellationRequested)
                                {
                                    return;
                                }
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    if (token.IsCancellationRequested)
                                    {
                                        return;
                                    }
                                    if (items != null)
                                    {
                                        var newItems = items.ToList();
                                        OnDataModify(newItems);
                                        lock (_itemSourceLocker)
                                        {
                                            Items = new ObservableCollection<INameDataVm>(newItems);
                                        }
                                    }
                                    // A null result keeps the previous Items but still shows the
                                    // no-data placeholder.
                                    IsNoDataFoundVisible = items == null || !Items.Any();
                                    IsSearching = false;
                                });
                            }
                            catch (Exception ex)
                            {
                                ex.TrackError();
                                // IsSearching is cleared only if no newer search has taken it
                                // over.
                                if (!token.IsCancellationRequested)
                                {
                                    IsSearching = false;
                                }
                            }
                        }, CancellationToken.None,
                           TaskContinuationOptions.OnlyOnRanToCompletion,
                           SynchronizationContext.Current != null ?
                               TaskScheduler.FromCurrentSynchronizationContext() : TaskScheduler.Current);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                ex.TrackError();
            }
            finally
            {
                IsDataAvailable = true;
            }
        }

        /// <summary>
        /// async void because it is invoked from a Command. When OnUpdateCallback returns true
        /// (handled there: cancelled, failed, or another page opened), the popup stays open.
        /// </summary>
        protected virtual async void ItemSelected(object param)
        {
            if (param is ItemTappedEventArgs args)
            {
                var selectedItem = args.Item;

                if (selectedItem is INotifiable notifiable)
                {
                    // The current switch state is copied onto the item, so both the callback and
                    // the close result carry it.
                    notifiable.NeedToNotifyUser = NeedNotifyUser;
                }

                if (OnUpdateCallback == null || !await OnUpdateCallback(selectedItem))
                {
                    await NavigationService.CloseAsync(this, true, selectedItem);
                }
            }
        }

        /// <summary>
        /// Hook called on the main thread with a fresh list just before it becomes Items, on both
        /// the full-list and search paths; overrides may add, remove or reorder entries in place.
        /// The default leaves the list as it is.
        /// </summary>
        protected virtual void OnDataModify(IList<INameDataVm> dataItems)
        {

        }
    }
}
