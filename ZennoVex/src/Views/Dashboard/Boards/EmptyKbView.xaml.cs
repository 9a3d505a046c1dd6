/*
 * Code-behind for a Xamarin.Forms content view whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Dashboard.Boards
{
    /// <summary>
    /// Empty Kb View
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmptyKbView : ContentView
    {
        public EmptyKbView()
        {
            // Builds the controls declared in XAML.
            InitializeComponent();
        }
    }
}
