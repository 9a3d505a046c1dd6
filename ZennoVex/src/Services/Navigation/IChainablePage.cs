/*
 * Implemented by a view model that can asynchronously create a chained view model of type T, which
 * must derive from BaseViewModel.
 */
using System.Threading.Tasks;
using ZennoVex.ViewModels.BaseViewModels;

namespace ZennoVex.Services.Navigation
{
    public interface IChainablePage<T> where T : BaseViewModel
    {
        Task<T> CreateChainedVm();
    }
}
