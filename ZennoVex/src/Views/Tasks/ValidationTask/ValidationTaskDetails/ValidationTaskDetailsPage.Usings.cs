using Syncfusion.Data.Extensions;
using ZennoVex.Controls.DropDownControl;
using ZennoVex.Helpers;
using ZennoVex.ViewModels.Tasks.ValidationTask;
using ZennoVex.Views.BaseViews;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Tasks.ValidationTask.ValidationTaskDetails
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ValidationTaskDetailsPage : BasePage
    {
    }
}
