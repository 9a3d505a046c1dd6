/*
 * Code-behind for a list-cell view whose content comes from XAML that is compiled at build time.
 */
using ZennoVex.Resources;
using ZennoVex.TriggerActions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.CustomForms.Viewer.Fields
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SingleLineField : ViewCell
    {
        public SingleLineField()
        {
            // Builds the cell's XAML-declared views; named elements are null until this call runs.
            InitializeComponent();
        }
    }
}
