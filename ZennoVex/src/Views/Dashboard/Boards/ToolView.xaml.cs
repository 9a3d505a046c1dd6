/*
 * Code-behind for a content view whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Dashboard.Boards
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ToolView : ContentView
    {
        public ToolView()
        {
            // Builds the elements declared in the paired XAML.
            InitializeComponent();
        }
    }
}
