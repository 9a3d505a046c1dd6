using ZennoVex.Views.BaseViews;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Tasks.ValidationTask.ValidationTaskDetails
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ValidationTaskDetailsPage : BasePage
    {
    }
}
