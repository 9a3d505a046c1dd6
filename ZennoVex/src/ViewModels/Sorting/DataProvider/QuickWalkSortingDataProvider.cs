/*
 * Sort sheet for quick walks. LoadData reads the saved display options from IQuickWalkService,
 * lists every sort type and marks the saved one. InvalidateSorting stores a new choice before the
 * base class closes the owner. The mapped options are kept in a field between the two calls, so
 * LoadData must run before InvalidateSorting.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using ZennoVex.Models.QuickWalks;
using ZennoVex.Services.App.Services.QuickWalks;
using Splat;
using ZennoVex.Services.App.Models.Common;
using Xamarin.Forms;

namespace ZennoVex.ViewModels.Sorting.DataProvider
{
    public class QuickWalkSortingDataProvider : SortingDataProvider<QuickWalkSortingTypeVm>
    {
        private IQuickWalkService QuickWalkService => Locator.Current.GetService<IQuickWalkService>();
        private QuickWalkDisplayOptionsVm _quickWalkDisplayOptionsVm;

        public QuickWalkSortingDataProvider(BaseViewModels.BaseViewModel owner) : base(owner)
        {
            Title = Resources.AppStrings.SortQuickWalks;
            Description = Resources.AppStrings.ChooseSortOrderByTapping;
        }

        public override async Task LoadData()
        {
            await base.LoadData();

            _quickWalkDisplayOptionsVm = Mapper.Map<Services.App.Models.QuickWalks.QuickWalkDisplayOptions, QuickWalkDisplayOptionsVm>(await QuickWalkService.GetDisplayOptions());

            var items = SortingVm<QuickWalkSortingTypeVm>.FromEnum();
            // Only the entry that Equals matches with the saved sorting receives its stored
            // properties, such as its order; the others stay as FromEnum built them.
            items.FirstOrDefault(x => Equals(x, _quickWalkDisplayOptionsVm.Sorting)).CopyPropertiesFrom(_quickWalkDisplayOptionsVm.Sorting);

            // The collection is swapped on the main thread, since the UI binds to SortList.
            Device.BeginInvokeOnMainThread(() => { SortList = new ObservableCollection<SortingVm<QuickWalkSortingTypeVm>>(items); });
        }

        public override async Task InvalidateSorting(SortingVm<QuickWalkSortingTypeVm> sorting, Order order)
        {
            if (sorting == null)
            {
                return;
            }

            // Clearing every order first leaves only the chosen entry marked.
            foreach (var sortible in SortList)
                sortible.Order = Order.None;

            sorting.Order = order;

            _quickWalkDisplayOptionsVm.Sorting = sorting;
            await QuickWalkService.SaveDisplayOptions(Mapper.Map<QuickWalkDisplayOptionsVm, Services.App.Models.QuickWalks.QuickWalkDisplayOptions>(_quickWalkDisplayOptionsVm));

            await base.InvalidateSorting(sorting, order);
        }
    }
}
