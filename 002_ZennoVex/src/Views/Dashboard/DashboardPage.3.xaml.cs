using ZennoVex.Core.Navigation;
using ZennoVex.Services.Connectivity;
using ZennoVex.Services.Navigation.Attributes;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Collection;
using ZennoVex.ViewModels.Filelds;
using ZennoVex.ViewModels.List;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Dashboard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Master]
    [Root(Services.Navigation.NavigationStack.NotDefined)]
    public partial class DashboardPage : BasePage
    {
    }
}
