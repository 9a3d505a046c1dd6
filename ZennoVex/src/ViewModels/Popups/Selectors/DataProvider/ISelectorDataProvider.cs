/*
 * Declares how a selector popup gets its items. LoadData fetches items from any number of untyped
 * call arguments, and SearchItems filters a full item list by a text filter.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using ZennoVex.ViewModels.Popups.Selectors.Models;

namespace ZennoVex.ViewModels.Popups.Selectors.DataProvider
{
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate Task<IEnumerable<INameDataVm>> LoadData(params object[] apiCallParams);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate Task<IEnumerable<INameDataVm>> SearchItems(string filter, List<INameDataVm> allItems);

    /// <summary>
    /// Along with the two delegates, the provider supplies a default INameDataVm value and an
    /// IsLocalSearch flag.
    /// </summary>
    public interface ISelectorDataProvider
    {
        LoadData LoadDataDelegate { get; }

        SearchItems SearchItemsDelegate { get; }

        INameDataVm DefaultValue { get; }

        bool IsLocalSearch { get; }
    }
}
