/*
 * A Xamarin.Forms data template whose item layout is declared in the paired XAML, compiled at
 * build time.
 */
namespace ZennoVex.Views.Popups.Selectors.ListItemTemplate {
    using global::Xamarin.Forms;
    using global::Xamarin.Forms.Xaml;
    
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UseBySearchItemTemplate : global::Xamarin.Forms.DataTemplate {
        
        public UseBySearchItemTemplate() {
            // Loads that XAML-declared layout into this template, so it must run whenever the
            // template is constructed.
            InitializeComponent();
        }
    }
}
