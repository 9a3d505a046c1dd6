/*
 * Placeholder detail page marked with the stub detail page interface; its constructor only builds
 * the compiled XAML layout and sets no binding context.
 */
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.MainPage.StubPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StubEmptyDetailPage : BasePage, IBaseStubDetailPage
    {
        public StubEmptyDetailPage()
        {
            InitializeComponent();
        }
    }
}
