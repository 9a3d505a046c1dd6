/*
 * Links a view to its BaseViewModel and declares an Initialize call.
 */
using ZennoVex.ViewModels.BaseViewModels;

namespace ZennoVex.Views.BaseViews
{
    public interface IBaseView
    {
        BaseViewModel ViewModel { get; }

        void Initialize();
    }
}
