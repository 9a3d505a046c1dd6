/*
 * Local-search provider for multi-select use. It keeps loading and filtering from the
 * delegate-built base and adds a settable SelectedValues collection for values already selected.
 */
using System.Collections.Generic;
using ZennoVex.ViewModels.Popups.Selectors.Models;

namespace ZennoVex.ViewModels.Popups.Selectors.DataProvider
{
    public class SimpleLocalSearchMultiDataProvider : SimpleLocalSearchDataProvider, IMultiSelectorDataProvider
    {
        public SimpleLocalSearchMultiDataProvider(LoadData loadDataDelegate, INameDataVm defaultValue = null, IEnumerable<INameDataVm> selectedValues = null)
            : base(loadDataDelegate, defaultValue)
        {
            SelectedValues = selectedValues;
        }

        public IEnumerable<INameDataVm> SelectedValues { get; set; }
    }
}
