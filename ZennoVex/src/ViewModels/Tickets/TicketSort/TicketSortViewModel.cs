/*
 * Shows one entry for each ticket sort type and saves the sort type and direction the user picks
 * for the active ticket group. LoadData maps the stored filter options of the active group into
 * TicketFilterOptions. It then builds the entry list and marks the entry that matches the saved
 * sort type and direction. Ascending and Descending clear every mark, write the chosen type and
 * direction into the same options object, save it through the ticket service and close the view.
 * The next LoadData reads those saved options back.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using AutoMapper;
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using ZennoVex.Models.Tickets;
using ZennoVex.Helpers;
using ZennoVex.Services.App.Models.Tickets;
using ZennoVex.Services.App.Services.Tickets;
using ZennoVex.ViewModels.BaseViewModels;
using Splat;
using Xamarin.Forms;

namespace ZennoVex.ViewModels.Tickets.TicketSort
{
    public class TicketSortViewModel : BaseViewModel
    {
        private TicketsFilterOptionsVm _ticketFilterOptions = new TicketsFilterOptionsVm();
        private ObservableCollection<SortConditionVm> _sortList = new ObservableCollection<SortConditionVm>();

        /// <summary>
        /// Resolved from the service locator on every access, so no instance is kept in the view
        /// model.
        /// </summary>
        private ITicketService TicketService => Locator.Current.GetService<ITicketService>();

        public TicketsFilterOptionsVm TicketFilterOptions
        {
            get => _ticketFilterOptions;
            set
            {
                _ticketFilterOptions = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<SortConditionVm> SortList
        {
            get => _sortList;
            set
            {
                _sortList = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Each read of these properties creates a new LockedCommand.
        /// </summary>
        public ICommand AscendingCommand => new LockedCommand(Ascending);
        public ICommand DescendingCommand => new LockedCommand(Descending);

        public override async Task LoadData()
        {
            await base.LoadData();

            TicketFilterOptions = Mapper.Map<TicketsFilterOptionsVm>(TicketService.GetFilterOptions(TicketService.ActiveTicketGroup));

            var loadedList = new ObservableCollection<SortConditionVm>();

            // At most one entry gets a mark. For example, if the saved SortType is this value and
            // IsDesc is false, this entry gets IsAsc true and IsDesc false, and every other entry
            // gets both false.
            foreach (TicketSortTypeVm sortType in System.Enum.GetValues(typeof(TicketSortTypeVm)))
            {
                var itemToLoad = new SortConditionVm()
                {
                    Title = sortType.ToMultilingualString(),
                    Id = sortType.ToString(),
                    IsAsc = sortType == TicketFilterOptions.SortType && !TicketFilterOptions.IsDesc,
                    IsDesc = sortType == TicketFilterOptions.SortType && TicketFilterOptions.IsDesc
                };
                loadedList.Add(itemToLoad);
            }

            // The list is built on the calling thread and assigned on the main thread, so the
            // bound view is notified from the UI thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                SortList = new ObservableCollection<SortConditionVm>(loadedList);
            });
        }

        /// <summary>
        /// Any parameter that is not a SortConditionVm is ignored, so the view stays open and
        /// nothing is saved.
        /// </summary>
        private async Task Ascending(object param)
        {
            if (param is SortConditionVm vm)
            {
                // Marks are cleared on every entry first so that only one sort stays marked.
                foreach (var item in SortList)
                {
                    item.IsAsc = false;
                    item.IsDesc = false;
                }

                vm.IsAsc = true;

                // Converts the member name stored in Id back to the enum value, for example "X" to
                // TicketSortTypeVm.X.
                TicketFilterOptions.SortType = vm.Id.ConvertToEnum<TicketSortTypeVm>();
                TicketFilterOptions.IsDesc = false;

                // The view-model options are mapped back to the service model before saving,
                // because the service stores TicketsFilterOptions.
                TicketService.SaveFilterOptions(Mapper.Map<TicketsFilterOptions>(TicketFilterOptions));

                await NavigationService.CloseAsync(this);
            }
        }

        /// <summary>
        /// Follows the same steps as Ascending but stores IsDesc as true.
        /// </summary>
        private async Task Descending(object param)
        {
            if (param is SortConditionVm vm)
            {
                foreach (var item in SortList)
                {
                    item.IsAsc = false;
                    item.IsDesc = false;
                }

                TicketFilterOptions.SortType = vm.Id.ConvertToEnum<TicketSortTypeVm>();
                TicketFilterOptions.IsDesc = true;

                TicketService.SaveFilterOptions(Mapper.Map<TicketsFilterOptions>(TicketFilterOptions));

                await NavigationService.CloseAsync(this);
            }
        }
    }
}
