/*
 * Code-behind for a ContentView whose layout is defined in XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Tasks.CreateEdit.Fragments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChooseNumberDaysPopup : ContentView
    {
        public ChooseNumberDaysPopup()
        {
            // Builds the XAML-defined child elements; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
