/*
 * Code-behind for a Xamarin.Forms list cell whose layout comes entirely from its compiled XAML.
 */
using ZennoVex.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Tasks.TaskList.TaskListViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportingLocationTaskViewCell : ViewCell
    {
        public ReportingLocationTaskViewCell()
        {
            // Builds the XAML-declared view tree; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
