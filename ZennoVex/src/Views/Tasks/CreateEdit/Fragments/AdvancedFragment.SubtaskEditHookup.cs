/*
 * Builds the fragment's XAML view and routes subtask entry edits to this fragment's OnEditText
 * handler.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Tasks.CreateEdit.Fragments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdvancedFragment : ContentView
    {
        public AdvancedFragment()
        {
            InitializeComponent();

            // Must follow InitializeComponent, which creates subtaskControl; before that call the
            // field is still null.
            subtaskControl.OnEditEntry = OnEditText;
        }
    }
}
