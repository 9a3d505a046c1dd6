/*
 * Code-behind for a Xamarin.Forms list cell whose XAML layout is compiled at build time.
 */
using Xamarin.Forms.Xaml;
namespace ZennoVex.Views.News.NewsList {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class NewsWithImageViewCell : global::Xamarin.Forms.ViewCell {
        public NewsWithImageViewCell() {
            // Builds the views declared in the paired XAML; without this call the cell shows
            // nothing.
            InitializeComponent();
        }
    }
}
