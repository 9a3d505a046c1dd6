using ZennoVex.Services.Navigation.Attributes;
using ZennoVex.ViewModels.BaseViewModels;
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
