/*
 * Declares a sorting source for an enum-like struct. It holds a title, a description, an owner
 * view model and an observable SortList. LoadData fills it, and InvalidateSorting applies one
 * SortingVm<TEnum> with an Order.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ZennoVex.Models.Common;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.ViewModels.BaseViewModels;

namespace ZennoVex.ViewModels.Sorting.DataProvider
{
    public interface ISortingDataProvider<TEnum>
        where TEnum : struct
    {
        string Title { get; set; }

        string Description { get; set; }

        BaseViewModel Owner { get; set; }

        ObservableCollection<SortingVm<TEnum>> SortList { get; set; }

        Task LoadData();

        Task InvalidateSorting(SortingVm<TEnum> sorting, Order order);
    }
}
