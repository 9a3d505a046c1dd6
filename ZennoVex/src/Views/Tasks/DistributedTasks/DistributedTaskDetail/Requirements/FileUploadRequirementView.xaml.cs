/*
 * Code-behind for a XAML content view whose layout lives entirely in markup; it adds no behavior
 * beyond loading it.
 */
using ZennoVex.Controls;
using ZennoVex.Resources;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Tasks.DistributedTasks.DistributedTaskDetail.Requirements
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FileUploadRequirementView : ContentView
    {
        public FileUploadRequirementView()
        {
            // Builds the controls declared in the paired XAML; named elements stay null until this
            // call runs.
            InitializeComponent();
        }
    }
}
