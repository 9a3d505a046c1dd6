/*
 * Code-behind for a compiled-XAML Xamarin.Forms page that exposes its binding context as a typed
 * view model.
 */
namespace ZennoVex.Views.Tasks.DistributedTasks.DistributedTaskFullDetail
{
    using ZennoVex.ViewModels.Tasks.DistributedTasks.DistributedTaskFullDetail;
    using ZennoVex.Views.BaseViews;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DistributedTaskFullDetailPage : BasePage
    {
        /// <summary>
        /// Yields null when the binding context is unset or of another type, since the as cast does
        /// not throw.
        /// </summary>
        public DistributedTaskFullDetailViewModel ViewModel => this.BindingContext as DistributedTaskFullDetailViewModel;

        public DistributedTaskFullDetailPage()
        {
            this.InitializeComponent();
        }
    }
}
