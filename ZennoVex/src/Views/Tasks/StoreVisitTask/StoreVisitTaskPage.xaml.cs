/*
 * Store visit task page built on the distributed task detail page, which creates its own view
 * model when none is bound and then runs the base initialization.
 */
using ZennoVex.ViewModels.Tasks.StoreVisitTask;
using Xamarin.Forms.Xaml;
using ZennoVex.Views.Tasks.DistributedTasks.DistributedTaskDetail;

namespace ZennoVex.Views.Tasks.StoreVisitTask
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StoreVisitTaskPage : DistributedTaskDetailPage
    {
        /// <summary>
        /// Null when the binding context is missing or of another type.
        /// </summary>
        public StoreVisitTaskViewModel ViewModel => this.BindingContext as StoreVisitTaskViewModel;

        public StoreVisitTaskPage()
        {
            InitializeComponent();
        }

        public override void Initialize()
        {
            if (this.ViewModel == null)
            {
                this.BindingContext = new StoreVisitTaskViewModel();
            }

            // Runs after the check above so the base initialization sees the chosen binding
            // context.
            base.Initialize();
        }
    }
}
