/*
 * Local-search provider whose filtering is replaced by a SearchItems delegate supplied by the
 * caller. The base's SearchItemsDelegate is bound to the virtual LocalSearchItems, so this
 * override routes every search through CustomSearchItemsDelegate.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.ViewModels.Popups.Selectors.Models;

namespace ZennoVex.ViewModels.Popups.Selectors.DataProvider
{
    public class SimpleCustomLocalSearchDataProvider : SimpleLocalSearchDataProvider
    {
        public SimpleCustomLocalSearchDataProvider(LoadData loadDataDelegate, SearchItems searchItemDelegate, INameDataVm defaultValue = null)
            : base(loadDataDelegate, defaultValue)
        {
            CustomSearchItemsDelegate = searchItemDelegate;
        }

        public SearchItems CustomSearchItemsDelegate { get; set; }

        protected override Task<IEnumerable<INameDataVm>> LocalSearchItems(string filter, List<INameDataVm> allItems = null)
        {
            // The property is read on each search, so reassigning it takes effect on the next
            // query.
            return CustomSearchItemsDelegate(filter, allItems);
        }
    }
}
