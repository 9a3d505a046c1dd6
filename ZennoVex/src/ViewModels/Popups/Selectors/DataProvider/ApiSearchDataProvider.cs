/*
 * Base for selector data providers that search through the loader itself. The search delegate
 * forwards the filter and the current items to LoadDataDelegate, so each query goes back to the
 * data source instead of filtering in memory.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.ViewModels.Popups.Selectors.Models;

namespace ZennoVex.ViewModels.Popups.Selectors.DataProvider
{
    public abstract class ApiSearchDataProvider : ISelectorDataProvider
    {
        public SearchItems SearchItemsDelegate => ApiSearchItems;

        public abstract LoadData LoadDataDelegate { get; }

        public abstract INameDataVm DefaultValue { get; }

        public bool IsLocalSearch => false;

        private async Task<IEnumerable<INameDataVm>> ApiSearchItems(string filter, List<INameDataVm> items = null)
        {
            return await LoadDataDelegate.Invoke(filter, items);
        }
    }
}
