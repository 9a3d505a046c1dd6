/*
 * Adds a read-only sequence of selected INameDataVm items to the selector data provider.
 */
using System.Collections.Generic;
using ZennoVex.ViewModels.Popups.Selectors.Models;

namespace ZennoVex.ViewModels.Popups.Selectors.DataProvider
{
    public interface IMultiSelectorDataProvider : ISelectorDataProvider
    {
        IEnumerable<INameDataVm> SelectedValues { get; }
    }
}
