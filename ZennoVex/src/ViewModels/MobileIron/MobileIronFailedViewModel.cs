/*
 * A view model that adds nothing to its base except allowing offline execution, which it turns on
 * by default.
 */
using Xamarin.Essentials;
using ZennoVex.ViewModels.BaseViewModels;

namespace ZennoVex.ViewModels.MobileIron
{
    public class MobileIronFailedViewModel : BaseViewModel
    {
        public override bool AllowOfflineExecution { get; set; } = true;
        
        public MobileIronFailedViewModel()
        {
            
        }
    }
}
