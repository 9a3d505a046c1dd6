/*
 * Xamarin.Forms page that exposes its binding context as a typed view model and, on
 * initialization, creates one only when none is set.
 */
using Syncfusion.ListView.XForms;
using ZennoVex.Resources;
using ZennoVex.ViewModels.Tasks.CorporateTasks.CorporateTaskAssignee;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Tasks.CorporateTasks.CorporateTaskAssignee
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CorporateTaskAssigneePage : BasePage
    {
        /// <summary>
        /// Yields null when BindingContext is unset or of another type, because of the "as" cast.
        /// </summary>
        public CorporateTaskAssigneeViewModel ViewModel => BindingContext as CorporateTaskAssigneeViewModel;

        public CorporateTaskAssigneePage()
        {
            InitializeComponent();
        }

        public override void Initialize()
        {
            // Keeps any view model already assigned rather than replacing it.
            if (this.ViewModel == null)
            {
                this.BindingContext = new CorporateTaskAssigneeViewModel();
            }
        }
    }
}
