/*
 * Adds a settable SelectedValues collection to the delegate-built API-search provider, for values
 * already selected in a multi-select selector. Loading and searching behave exactly as in the
 * base.
 */
using System.Collections.Generic;
using ZennoVex.ViewModels.Popups.Selectors.Models;

namespace ZennoVex.ViewModels.Popups.Selectors.DataProvider
{
    public class SimpleApiSearchMultiDataProvider : SimpleApiSearchDataProvider, IMultiSelectorDataProvider
    {
        public SimpleApiSearchMultiDataProvider(LoadData loadDataDelegate, INameDataVm defaultValue = null, IEnumerable<INameDataVm> selectedValues = null)
            : base(loadDataDelegate, defaultValue)
        {
            this.SelectedValues = selectedValues;
        }

        public IEnumerable<INameDataVm> SelectedValues { get; set; }
    }
}
