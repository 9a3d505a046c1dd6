/*
 * Declares a Xamarin.Forms content view whose layout comes entirely from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ZennoVex.Resources;
using ZennoVex.Extensions;

namespace ZennoVex.Views.Tasks.DistributedTasks.DistributedTaskDetail.Details
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class QuickTaskDetailView : ContentView
    {
        public QuickTaskDetailView()
        {
            // Builds the visual tree defined in the paired XAML file.
            InitializeComponent();
        }
    }
}
