/*
 * Sort sheet for store visits, switched between the user's own visits and all visits by the
 * isMyVisit flag given at construction, which defaults to true. The flag selects which display
 * options LoadData reads and which sort type is hidden. It also selects which save call
 * InvalidateSorting uses, so reading and writing stay on the same options set. Errors during
 * loading are passed to TrackError instead of being thrown.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using ZennoVex.Models.StoreVisits;
using Splat;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.StoreVisits;
using ZennoVex.Services.App.Services.StoreVisits;
using Xamarin.Forms;

namespace ZennoVex.ViewModels.Sorting.DataProvider
{
    public class StoreVisitSortingDataProvider : SortingDataProvider<StoreVisitSortTypeVm>
    {
        private IStoreVisitService StoreVisitService => Locator.Current.GetService<IStoreVisitService>();
        private StoreVisitsDisplayingOptionsVm _storeVisitsDisplayingOptions;
        private bool _isMyVisit;

        public StoreVisitSortingDataProvider(BaseViewModels.BaseViewModel owner, bool isMyVisit = true) : base(owner)
        {
            Title = Resources.AppStrings.SortStoreVisits;
            Description = Resources.AppStrings.ChooseSortOrderByTapping;
            _isMyVisit = isMyVisit;
        }

        public override async Task LoadData()
        {
            try
            {
                await base.LoadData();
                var options = _isMyVisit ? await StoreVisitService.GetDisplayOptions() : await StoreVisitService.GetDisplayOptionsForAllSv();
                _storeVisitsDisplayingOptions = Mapper.Map<StoreVisitsDisplayingOptions, StoreVisitsDisplayingOptionsVm>(options);

                var items = SortingVm<StoreVisitSortTypeVm>.FromEnum();
                // Own visits offer no Score sort and the all-visits list offers no Complete sort;
                // each list is every enum value minus the one removed here.
                if (_isMyVisit)
                {
                    items.Remove(items.FirstOrDefault(x => x.SortType == StoreVisitSortTypeVm.Score));
                }
                else
                {
                    items.Remove(items.FirstOrDefault(x => x.SortType == StoreVisitSortTypeVm.Complete));
                }

                // The entry that Equals matches with the saved sorting takes over its stored
                // properties, such as the order, so the current choice shows as selected.
                items.FirstOrDefault(x => Equals(x, _storeVisitsDisplayingOptions.Sorting)).CopyPropertiesFrom(_storeVisitsDisplayingOptions.Sorting);

                Device.BeginInvokeOnMainThread(() => { SortList = new ObservableCollection<SortingVm<StoreVisitSortTypeVm>>(items); });
            }
            catch (System.Exception ex)
            {
                // On failure SortList keeps its previous contents, which for a new instance is the
                // empty collection from the base class.
                ex.TrackError();
            }
        }

        public override async Task InvalidateSorting(SortingVm<StoreVisitSortTypeVm> sorting, Order order)
        {
            if (sorting == null)
            {
                return;
            }

            // Every order is reset so that only the chosen entry ends up with one.
            foreach (var sortible in SortList)
            {
                sortible.Order = Order.None;
            }

            sorting.Order = order;
            _storeVisitsDisplayingOptions.Sorting = sorting;

            var options = Mapper.Map<StoreVisitsDisplayingOptionsVm, StoreVisitsDisplayingOptions>(_storeVisitsDisplayingOptions);
            // The choice is saved to the same options set it was loaded from.
            if (_isMyVisit)
            {
                await StoreVisitService.SaveDisplayOptions(options);
            }
            else
            {
                await StoreVisitService.SaveDisplayOptionsForAllSv(options);
            }

            await base.InvalidateSorting(sorting, order);
        }
    }
}
