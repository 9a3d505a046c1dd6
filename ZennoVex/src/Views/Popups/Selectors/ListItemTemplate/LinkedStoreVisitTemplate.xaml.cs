/*
 * A Xamarin.Forms DataTemplate whose item layout comes from its paired XAML, compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZennoVex.Resources;

namespace ZennoVex.Views.Popups.Selectors.ListItemTemplate
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LinkedStoreVisitTemplate : DataTemplate
    {
        public LinkedStoreVisitTemplate()
        {
            // Builds the template's content from the XAML markup.
            InitializeComponent();
        }
    }
}
