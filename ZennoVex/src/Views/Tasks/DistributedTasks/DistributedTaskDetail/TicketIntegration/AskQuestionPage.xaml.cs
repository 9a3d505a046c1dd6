/*
 * Xamarin.Forms page whose Initialize makes sure an AskQuestionViewModel is its binding context
 * before base setup.
 */
using ZennoVex.ViewModels.Tasks.DistributedTasks.DistributedTaskDetail.TicketIntegration;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Tasks.DistributedTasks.DistributedTaskDetail.TicketIntegration
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AskQuestionPage : BasePage
    {
        /// <summary>
        /// Null when BindingContext is unset or of another type.
        /// </summary>
        public AskQuestionViewModel ViewModel => BindingContext as AskQuestionViewModel;

        public AskQuestionPage()
        {
            InitializeComponent();
        }


        public override void Initialize()
        {
            // An existing view model is kept, and a missing or foreign context is replaced.
            if (ViewModel == null)
            {
                BindingContext = new AskQuestionViewModel();
            }

            base.Initialize();
        }
    }
}
