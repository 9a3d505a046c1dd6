/*
 * A view model that adds no members to its base; its empty constructor leaves every setting,
 * offline execution included, as the base defines it.
 */
using Xamarin.Essentials;
using ZennoVex.Resources;
using ZennoVex.Services.Navigation;
using ZennoVex.ViewModels.BaseViewModels;
using Splat;
using ZennoVex.Services.App.Services;

namespace ZennoVex.ViewModels.MobileIron
{
    public class MobileIronLoadingViewModel : BaseViewModel
    {
        public MobileIronLoadingViewModel()
        {
            
        }
    }
}
