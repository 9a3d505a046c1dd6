/*
 * Gives the partial page a parameterless constructor that builds its XAML-compiled layout.
 */
using ZennoVex.ViewModels.BaseViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Tasks.CorporateTasks.CorporateTaskDetail
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CorporateTaskDetailPage
    {
        #region Constructors

        public CorporateTaskDetailPage()
        {
            // Controls named in the XAML exist only after this call.
            InitializeComponent();
        }

        #endregion
    }
}
