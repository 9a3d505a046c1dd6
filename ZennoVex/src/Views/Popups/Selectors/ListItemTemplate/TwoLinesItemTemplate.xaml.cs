/*
 * A data template for list items whose layout comes from its paired XAML, compiled at build time.
 */
using ZennoVex.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Popups.Selectors.ListItemTemplate
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TwoLinesItemTemplate : DataTemplate
    {
        public TwoLinesItemTemplate()
        {
            // Loads the template's content from the XAML; without this call the template defines
            // nothing.
            InitializeComponent();
        }
    }
}
