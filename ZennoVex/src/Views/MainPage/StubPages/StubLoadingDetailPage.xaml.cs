/*
 * Placeholder loading detail page that, unlike the empty stub, supplies its own base view model
 * before building its compiled XAML layout.
 */
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.MainPage.StubPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StubLoadingDetailPage : BasePage, IBaseStubDetailPage
    {
        public StubLoadingDetailPage()
        {
            // Set before InitializeComponent so the XAML bindings already find this view model
            // when they are created.
            BindingContext = new BaseViewModel() { PageBar = PageBarType.None, AllowOfflineExecution = true };
            InitializeComponent();
        }
    }
}
