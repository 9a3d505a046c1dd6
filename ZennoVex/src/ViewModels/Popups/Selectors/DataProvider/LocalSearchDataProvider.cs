/*
 * Base for selector providers that load items once and then filter them in memory. The search
 * delegate keeps only the items whose Name contains the filter, ignoring case.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZennoVex.ViewModels.Popups.Selectors.Models;

namespace ZennoVex.ViewModels.Popups.Selectors.DataProvider
{
    public abstract class LocalSearchDataProvider : ISelectorDataProvider
    {
        public SearchItems SearchItemsDelegate => LocalSearchItems;

        public bool IsLocalSearch { get; set; } = true;

        public abstract LoadData LoadDataDelegate { get; }

        public abstract INameDataVm DefaultValue { get; }

        protected virtual async Task<IEnumerable<INameDataVm>> LocalSearchItems(string filter, List<INameDataVm> allItems = null)
        {
            // A null list or an empty filter returns the input unchanged. Otherwise items with a
            // null Name are skipped. Example: the filter "an" matches "Ann" and "DAN" but not
            // "Bob".
            return await Task.Run(() => allItems == null || string.IsNullOrEmpty(filter)
                ? allItems
                : allItems.Where(i => i.Name != null && i.Name.IndexOf(filter, System.StringComparison.OrdinalIgnoreCase) >= 0).ToList());
        }
    }
}
