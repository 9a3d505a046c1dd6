/*
 * Code-behind for a Xamarin.Forms view whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Dashboard.Boards
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DepartmentView : ContentView
    {
        public DepartmentView()
        {
            // Builds the XAML-defined children; named elements are null until this runs.
            InitializeComponent();
        } 
    }
}
