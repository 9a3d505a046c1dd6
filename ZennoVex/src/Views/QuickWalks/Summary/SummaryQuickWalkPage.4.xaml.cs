using ZennoVex.Views.BaseViews;
using Xamarin.Forms.Xaml;
namespace ZennoVex.Views.QuickWalks.Summary
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SummaryQuickWalkPage : BasePage
    {
    }
}
