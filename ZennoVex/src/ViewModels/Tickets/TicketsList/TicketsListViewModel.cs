/*
 * Drives the ticket list screen. It builds the ticket groups the user's permissions allow,
 * restores and saves filter options through the ticket service, and subscribes to the service's
 * filtered list so that loaded tickets arrive in OnTicketsLoaded and become TicketSource. Search
 * reloads through InvalidateListeners. Sort, filter and ticket creation reload through
 * RefreshData, and so does a group change that modifies the filter. On a landscape tablet,
 * UpdateSplitPage keeps the detail pane in step by opening the newly created ticket, the selected
 * ticket or the first ticket, or by showing an empty stub. _idNewCreatedTicket is shared between
 * creation, loading and opening, and it is cleared whenever a ticket is opened.
 */
using AutoMapper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Splat;
using Acr.UserDialogs;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.Tickets;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.Tickets;
using ZennoVex.Services.App.Services.Tickets;
using ZennoVex.Services.Utilities.Device;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.MainPage.StubPages;
using ZennoVex.ViewModels.Tickets.TicketCreate;
using ZennoVex.ViewModels.Tickets.TicketDetail;
using ZennoVex.ViewModels.Tickets.TicketFilter;
using ZennoVex.ViewModels.Tickets.TicketSort;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ZennoVex.ViewModels.Tickets.TicketsList
{
    public class TicketsListViewModel : CachingBaseViewModel
    {
        private readonly ITicketService _ticketService;
        /// <summary>
        /// Raised when an opened detail page reports an update, so the view can drop its list
        /// selection.
        /// </summary>
        public event Action UnselectItems;
        private ObservableCollection<TicketVm> _ticketSource = new ObservableCollection<TicketVm>();
        private TicketsFilterOptionsVm _ticketFilterOptions = new TicketsFilterOptionsVm();
        private string _ticketGroupName = AppStrings.LoadingData;
        /// <summary>
        /// Set true when the search text changes, and false on a search tap or when tickets load.
        /// While it is true, ClearData skips the loading stub on every platform except iOS.
        /// </summary>
        private bool _isSearchKeyboardLock;
        private string _searchTerm = string.Empty;
        /// <summary>
        /// Replaced on every Search call. Cancelling the old source drops the pending delayed
        /// search, so only the last change within the delay triggers a reload.
        /// </summary>
        private CancellationTokenSource _throttleCts = new CancellationTokenSource();
        /// <summary>
        /// Filled once by InitTicketGroups in a fixed order. That order sets the action sheet
        /// entries and the fallback group.
        /// </summary>
        private List<TicketGroup> _ticketAvailableGroups = new List<TicketGroup>();
        private TicketVm _selectedTicket;
        /// <summary>
        /// Result object from the create-ticket modal, matched to ticket Ids through ToString.
        /// While it is non-null, an empty load is not treated as empty and UpdateSplitPage opens
        /// that ticket.
        /// </summary>
        private object _idNewCreatedTicket;

        public ObservableCollection<TicketVm> TicketSource
        {
            get => _ticketSource;
            set
            {
                _ticketSource = value;
                OnPropertyChanged(nameof(TicketSource));
            }
        }

        public TicketsFilterOptionsVm TicketFilterOptions
        {
            get => _ticketFilterOptions;
            set
            {
                _ticketFilterOptions = value;
                OnPropertyChanged(nameof(TicketFilterOptions));
            }
        }

        public string TicketGroupName
        {
            get => _ticketGroupName;
            set
            {
                _ticketGroupName = value;
                OnPropertyChanged(nameof(TicketGroupName));
            }
        }

        /// <summary>
        /// Asks the permission service again on every read.
        /// </summary>
        public bool IsCreatingTicketAvailable => PermissionService.HasTicketCreatingPermission();

        public string SearchTerm
        {
            get => _searchTerm;
            set
            {
                // Stops a binding that writes back the same text from starting another throttled
                // reload.
                if (_searchTerm == value)
                    return;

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

        public TicketVm SelectedTicket
        {
            get => _selectedTicket;
            set
            {
                _selectedTicket = value;
                OnPropertyChanged(nameof(SelectedTicket));
            }
        }

        /// <summary>
        /// Each getter builds a new LockedCommand on every read.
        /// </summary>
        public ICommand ShowTicketGroupSelectorCommand => new LockedCommand(ShowTicketGroupSelector);
        public ICommand OpenTicketFilterCommand => new LockedCommand(OpenTicketFilter);
        public ICommand CreateNewTicketCommand => new LockedCommand(CreateNewTicket);
        public ICommand SelectTicketCommand => new LockedCommand(SelectTicket);
        public ICommand SearchTapCommand => new LockedCommand(SearchTap);

        public TicketsListViewModel()
        {
            // Resolved from the Splat locator at construction, so the service must be registered
            // before this view model is created.
            _ticketService = Splat.Locator.Current.GetService<ITicketService>();
            BarTitle = AppStrings.Tickets;
        }

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);
            Device.BeginInvokeOnMainThread(() =>
            {
                NavigationService.AddStubLoadingToDetail(PageBarType.NavigationBar);
            });
            AddApiStateListenerToService(_ticketService);
            // Must run before the filter options are read, because it may reset ActiveTicketGroup
            // and it fills the list checked below.
            InitTicketGroups();
            var filterOptions = _ticketService.GetFilterOptions(_ticketService.ActiveTicketGroup);
            // A stored group the user may no longer view falls back to the first permitted group.
            // With no permitted groups, FirstOrDefault gives the enum's default value.
            if (!_ticketAvailableGroups.Contains(filterOptions.Group))
                filterOptions.Group = _ticketAvailableGroups.FirstOrDefault();
            
            TicketFilterOptions = Mapper.Map<TicketsFilterOptionsVm>(filterOptions);
            // The search box starts empty, so the stored term is cleared to match it before the
            // options are saved back.
            TicketFilterOptions.SearchTerm = string.Empty;
            TicketFilterOptions.IsModified = false;
            SaveFilter();
            // Subscribes only after the cleaned options are saved. OnTicketsLoaded receives every
            // later list from the filtered data set.
            this.SubscribeOnList<Ticket, TicketVm>(_ticketService, OnTicketsLoaded, null, _ticketService.FilteredDataSetTemplate);
        }

        #region OVERRIDES
        public override async Task<bool> HandleClose()
        {
            // Closing the list returns to the dashboard and reports the close as handled.
            await NavigationService.MenuViewModel.OpenDashboard();

            return true;
        }

        public override async Task LoadData()
        {
            await base.LoadData();
            // Runs the base load first, then a full synchronization of tickets.
            await _ticketService.SynchronizeAll();
        }

        public override Task SetupToolBar()
        {
            ToolbarItems.Clear();
            var sortButtonItem = new ToolbarButtonItem
            {
                Source = "bar_icon_sort.png",
                OnTap = OpenSortPopup,
                ItemAutomationId = "ToolbarButtonItemSort",
                ItemAutomationName = AppStrings.SortTickets
            };
            ToolbarItems.Add(sortButtonItem);
            return Task.CompletedTask;
        }

        public override async void OrientationChanged()
        {
            base.OrientationChanged();
            // A rotation can enter or leave landscape tablet mode, so the detail pane is worked
            // out again.
            await UpdateSplitPage();
        }
        #endregion

        #region Private methods
        private async Task RefreshData()
        {
            ClearData();
            TicketFilterOptions = Mapper.Map<TicketsFilterOptionsVm>(_ticketService.GetFilterOptions(_ticketService.ActiveTicketGroup));
            TicketFilterOptions.SearchTerm = string.Empty;
            // Marked modified so the next OnTicketsLoaded replaces the list instead of merging
            // into it.
            TicketFilterOptions.IsModified = true;
            SaveFilter();
            // Sets the backing field directly, because the SearchTerm setter would start another
            // throttled search.
            _searchTerm = string.Empty;
            OnPropertyChanged(nameof(SearchTerm));
            await _ticketService.InvalidateListeners();
            await _ticketService.SynchronizeAll();
        }

        private void ClearData()
        {
            // The UI changes are posted to the main thread, so ClearData returns before they run.
            Device.BeginInvokeOnMainThread(async () =>
            {
                IsDataAvailable = false;
                TicketSource = new ObservableCollection<TicketVm>();
                // The loading stub is shown unless the user is typing in the search box. On iOS it
                // is always shown.
                if (!IsSearchKeyboardLock || Device.RuntimePlatform == Device.iOS)
                {
                    await NavigationService.AddStubLoadingToDetail(PageBarType.NavigationBar);
                }
            });
        }

        private void Search()
        {
            // Swaps in a new source and cancels the old one in one step. For example, typing "a"
            // then "b" within a second cancels the wait for "a", leaving one reload for "ab".
            Interlocked.Exchange(ref _throttleCts, new CancellationTokenSource()).Cancel();
            // The token is read after the swap, so it belongs to this call. The continuation runs
            // only if the one-second delay finishes uncancelled, on the captured synchronization
            // context.
            Task.Delay(TimeSpan.FromMilliseconds(1000), _throttleCts.Token).ContinueWith(
                x =>
                {
                    ClearData();
                    // Reads SearchTerm when the delay ends, so the latest text is used.
                    TicketFilterOptions.SearchTerm = SearchTerm;
                    SaveFilter();
                    _ticketService.InvalidateListeners();
                },
                CancellationToken.None,
                TaskContinuationOptions.OnlyOnRanToCompletion,
                TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void SearchTap()
        {
            // Unlocking first lets ClearData show the loading stub. The search then reruns with
            // the current text after the same delay.
            IsSearchKeyboardLock = false;
            Search();
        }

        private void SaveFilter()
        {
            // Maps the view-model options back to the service model on every save.
            _ticketService.SaveFilterOptions(Mapper.Map<TicketsFilterOptions>(TicketFilterOptions));
        }

        private void OnTicketsLoaded(IList<TicketVm> ticketList)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                IsSearchKeyboardLock = false;
                // An empty result with no pending new ticket shows the empty state.
                // UpdateSplitPage then clears the selection or shows the empty detail stub.
                if ((ticketList == null || ticketList.Count == 0) && _idNewCreatedTicket == null)
                {
                    TicketSource = new ObservableCollection<TicketVm>();
                    TicketFilterOptions.IsModified = false;
                    IsDataInitializing = false;
                    IsDataAvailable = false;
                    await UpdateSplitPage();
                }
                else
                {
                    IsDataAvailable = true;
                    // A changed filter or an empty list takes the full result as the new list.
                    // Otherwise the result is merged into the existing collection.
                    if (TicketFilterOptions.IsModified || TicketSource.Count == 0)
                    {
                        TicketFilterOptions.IsModified = false;
                        TicketSource = new ObservableCollection<TicketVm>(ticketList);
                        await UpdateSelectedTicket();
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            TicketSource.Merge(ticketList);
                            // After a merge, the detail pane is updated only if the new ticket has
                            // arrived or the selected ticket is no longer in the list.
                            if ((_idNewCreatedTicket != null && TicketSource.Any(x => x.Id == _idNewCreatedTicket.ToString())) || TicketSource.All(x => x.Id != SelectedTicket?.Id))
                                await UpdateSplitPage();
                        });
                    }
                }
            });
        }

        private async Task UpdateSelectedTicket()
        {
            // Leaves the detail pane alone when the current selection is still in the new list.
            if (SelectedTicket == null || !TicketSource.Contains(SelectedTicket))
            {
                await UpdateSplitPage();
            }
        }

        private void InitTicketGroups()
        {
            // The order of these checks fixes the action sheet order and which group is the
            // default.
            if (PermissionService.HasTicketViewMySupportGroupPermission())
                _ticketAvailableGroups.Add(TicketGroup.MySupportGroups);
            if (PermissionService.HasTicketViewMyRequestedGroupPermission())
                _ticketAvailableGroups.Add(TicketGroup.MyRequestedTickets);
            if (PermissionService.HasTicketViewMyLocationGroupPermission())
                _ticketAvailableGroups.Add(TicketGroup.MyLocationTickets);
            if (PermissionService.HasTicketViewAllSupportGroupPermission())
                _ticketAvailableGroups.Add(TicketGroup.AllSupportGroups);

            // Resets the active group when none is set or the user may no longer view it.
            if (_ticketService.ActiveTicketGroup == TicketGroup.None || !_ticketAvailableGroups.Contains(_ticketService.ActiveTicketGroup))
                _ticketService.ActiveTicketGroup = _ticketAvailableGroups.FirstOrDefault();
        }

        private async void OpenSortPopup()
        {
            var vm = await NavigationService.OpenModalAsync<TicketSortViewModel>();
            if (vm != null) {
                // Reloads whenever the sort modal closes, whatever it returns.
                vm.OnCloseCallback = async (o) => { await RefreshData(); };
            }
        }

        private async Task ShowTicketGroupSelector()
        {
            var variants = new List<string>();
            foreach (var group in _ticketAvailableGroups)
            {
                variants.Add(TicketFilterOptions.GetTicketGroupName(group));
            }

            // With no permitted groups, no sheet is shown.
            if (variants.Count == 0)
                return;

            var choose = await UserDialogs.Instance.ActionSheetAsync(
                AppStrings.ChooseTicketList,
                AppStrings.Cancel,
                null,
                null,
                variants.ToArray());
            // An empty choice or Cancel leaves the filter untouched.
            if (string.IsNullOrWhiteSpace(choose) || string.Compare(choose, AppStrings.Cancel, StringComparison.CurrentCultureIgnoreCase) == 0)
                return;

            // Saves the current options before the group name is applied. The group is switched
            // and the list reloaded only when IsModified is true afterwards.
            SaveFilter();
            TicketFilterOptions.SetTicketGroupName(choose);
            if (TicketFilterOptions.IsModified)
            {
                _ticketService.ActiveTicketGroup = TicketFilterOptions.Group;
                await RefreshData();
            }
        }

        private async Task OpenTicketFilter()
        {
            var vm = await NavigationService.OpenModalAsync<TicketFilterViewModel>();
            // Reloads whenever the filter modal closes.
            vm.OnCloseCallback = async (o) => { await RefreshData(); };
        }

        private async Task CreateNewTicket()
        {
            var vm = await NavigationService.OpenModalAsync<CreateTicketViewModel>(null,
                initVm => { initVm.PageBar = PageBarType.NavigationBar; });
            vm.OnCloseCallback = async (object result) =>
            {
                _idNewCreatedTicket = result;
                SaveFilter();
                // After creation, the list switches to My Requested Tickets.
                TicketFilterOptions.SetTicketGroupName(TicketFilterOptions.GetTicketGroupName(TicketGroup.MyRequestedTickets));
                // When the group changes, the new ticket is opened later by UpdateSplitPage
                // through _idNewCreatedTicket once the list loads. Otherwise it is opened right
                // after the reload.
                if (TicketFilterOptions.IsModified)
                {
                    _ticketService.ActiveTicketGroup = TicketFilterOptions.Group;
                    await RefreshData();
                }
                else
                {
                    await RefreshData();
                    OpenTicketById(_idNewCreatedTicket);
                }
            };
        }

        private async Task OpenTicketById(object ticketId)
        {
            try
            {
                // A null id still passes through finally, which resets IsLoading.
                if (ticketId == null)
                    return;
                
                // IsLoading blocks SelectTicket and UpdateSplitPage while navigation to the detail
                // page is in progress.
                IsLoading = true;
                var vm = await NavigationService.OpenAsync<TicketDetailViewModel>(ticketId);
                vm.OnCloseCallback = o =>
                {
                };
                // An update in the detail page clears the list selection and marks the filter
                // modified, so the next load replaces the list rather than merging it.
                vm.OnUpdateCallback = async (o) =>
                {
                    UnselectItems?.Invoke();
                    TicketFilterOptions.IsModified = true;
                    return false;
                };
            }
            catch (Exception ex)
            {
                // Navigation errors are tracked and written to the console instead of propagating.
                ex.TrackError();
                Console.WriteLine(ex);
            }
            finally
            {
                IsLoading = false;
            }
        }

        private async Task SelectTicket(object param)
        {
            // Taps are ignored while a ticket is opening or the view model is busy.
            if (IsLoading || IsBusy)
                return;
            
            TicketVm ticket = null;
            if (param is Syncfusion.ListView.XForms.ItemTappedEventArgs selectedItem)
            {
                // Only record rows open a ticket. Any other row type of the Syncfusion list is
                // ignored.
                if (selectedItem.ItemType != Syncfusion.ListView.XForms.ItemType.Record)
                    return;
                ticket = (TicketVm)selectedItem.ItemData;
            }
            else 
                ticket = param as TicketVm;
            
            if (ticket == null)
                return;

            await OpenTicket(ticket);
        }

        private async Task OpenTicket(TicketVm ticket)
        {
            if (ticket == null)
                return;

            // Opening any ticket clears the pending new-ticket id, so later loads do not reopen
            // it.
            _idNewCreatedTicket = null;
            // The list selection is shown only when list and detail are side by side.
            if (DeviceService.IsLandscapeTabletMode)
                Device.BeginInvokeOnMainThread(() =>
                {
                    SelectedTicket = ticket;
                });
            await OpenTicketById(ticket.Id);
        }

        private async Task UpdateSplitPage()
        {
            // Skipped while a ticket is being opened.
            if (IsLoading)
                return;
            
            // Outside landscape tablet mode, or when another menu is active, the selection is
            // cleared and no detail is opened.
            if (!DeviceService.IsLandscapeTabletMode || NavigationService.ActiveMenuType != GetType())
            {
                SelectedTicket = null;
                return;
            }
            // Priority is the pending new ticket, then the selected ticket, then the first in the
            // list, and otherwise the empty stub. If the new ticket is not in the list, OpenTicket
            // gets null and returns.
            var ticketVm = SelectedTicket ?? TicketSource.FirstOrDefault();
            if (_idNewCreatedTicket != null)
            {
                await OpenTicket(TicketSource.FirstOrDefault(x => x.Id == _idNewCreatedTicket.ToString()));
            } 
            else if (ticketVm != null)
            {
                await OpenTicket(ticketVm);
            }
            else
            {
                await NavigationService.AddStubEmptyToDetail(StubEmptyDetailTypes.Ticket, PageBarType.NavigationBar);
            }
        }
        #endregion
    }
}
