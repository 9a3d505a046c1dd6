/*
 * Defines a data template whose content is declared in its paired XAML, compiled ahead of time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Popups.Selectors.ListItemTemplate
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MarkedItemTemplate : DataTemplate
    {
        public MarkedItemTemplate()
        {
            // Builds the template's content from that XAML; skipping it leaves the template empty.
            InitializeComponent();
        }
    }
}
