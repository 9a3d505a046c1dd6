/*
 * Code-behind for a XAML-defined data template: the constructor loads the compiled XAML layout
 * into each new instance, which the popup cell selector builds once and reuses.
 */
using ZennoVex.Controls.ViewCells;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace ZennoVex.Views.Popups.Selectors.ListItemTemplate {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class MultiMarkedItemTemplate : global::Xamarin.Forms.DataTemplate {
        public MultiMarkedItemTemplate() {
            InitializeComponent();
        }
    }
}
