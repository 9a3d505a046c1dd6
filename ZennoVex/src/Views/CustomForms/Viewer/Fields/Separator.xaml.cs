/*
 * A list cell whose content comes entirely from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.CustomForms.Viewer.Fields
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Separator : ViewCell
    {
        public Separator()
        {
            // Loads the XAML content; without this call the cell has no visuals.
            InitializeComponent();
        }
    }
}
