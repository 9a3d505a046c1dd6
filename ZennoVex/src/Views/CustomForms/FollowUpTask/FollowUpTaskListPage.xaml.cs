using ZennoVex.ViewModels.CustomForms.FollowUpTask;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
#if !__MOBILE__
#endif

namespace ZennoVex.Views.CustomForms.FollowUpTask
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FollowUpTaskListPage : BasePage
    {
        public FollowUpTaskListViewModel ViewModel => BindingContext as FollowUpTaskListViewModel;

        public FollowUpTaskListPage()
        {
            InitializeComponent();
        }
    }
}
