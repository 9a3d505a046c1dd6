/*
 * Multi-select local provider whose filtering is swapped for a SearchItems delegate supplied by
 * the caller. Preselected values pass through to the base unchanged.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.ViewModels.Popups.Selectors.Models;

namespace ZennoVex.ViewModels.Popups.Selectors.DataProvider
{
    public class SimpleCustomLocalSearchMultiDataProvider : SimpleLocalSearchMultiDataProvider
    {
        public SimpleCustomLocalSearchMultiDataProvider(LoadData loadDataDelegate, SearchItems searchItemDelegate, INameDataVm defaultValue = null, IEnumerable<INameDataVm> selectedValues = null)
            : base(loadDataDelegate, defaultValue, selectedValues)
        {
            CustomSearchItemsDelegate = searchItemDelegate;
            // The flag is cleared even though the type derives from the local-search base. The
            // provider therefore reports the same IsLocalSearch value as the API-search providers,
            // while still filtering through the custom delegate.
            IsLocalSearch = false;
        }

        public SearchItems CustomSearchItemsDelegate { get; set; }

        protected override Task<IEnumerable<INameDataVm>> LocalSearchItems(string filter, List<INameDataVm> allItems = null)
        {
            return CustomSearchItemsDelegate(filter, allItems);
        }
    }
}
