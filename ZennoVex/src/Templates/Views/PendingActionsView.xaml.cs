/*
 * Code-behind for a content view whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Templates.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PendingActionsView : ContentView
    {
        public PendingActionsView()
        {
            // Creates the XAML-declared children; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
