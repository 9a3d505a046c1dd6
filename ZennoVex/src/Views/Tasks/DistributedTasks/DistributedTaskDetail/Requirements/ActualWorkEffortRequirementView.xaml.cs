/*
 * A Xamarin.Forms content view whose constructor loads its layout from XAML, which is compiled at
 * build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Tasks.DistributedTasks.DistributedTaskDetail.Requirements {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActualWorkEffortRequirementView : ContentView {
        public ActualWorkEffortRequirementView() {
            // Builds the elements declared in the paired XAML; without this call the view stays
            // empty.
            InitializeComponent();
        }
    }
}
