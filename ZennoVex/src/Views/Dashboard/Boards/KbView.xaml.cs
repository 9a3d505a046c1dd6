/*
 * Code-behind for a content view whose whole layout is defined in XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Dashboard.Boards
{
    /// <summary>
    /// KB view
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KbView : ContentView
    {
        public KbView()
        {
            // Loads the XAML layout.
            InitializeComponent();
        }
    }
}
