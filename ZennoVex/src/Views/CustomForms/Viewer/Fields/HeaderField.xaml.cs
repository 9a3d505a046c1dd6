/*
 * A list cell whose content is declared in XAML and compiled at build time.
 */
using ZennoVex.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.CustomForms.Viewer.Fields
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HeaderField : ViewCell
    {
        public HeaderField()
        {
            // Builds the XAML-declared children; without this call the cell stays empty.
            InitializeComponent();
        }
    }
}
