/*
 * Code-behind for an image preview page whose layout is compiled from its XAML.
 */
namespace ZennoVex.Views.Preview.ImagePreview
{
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImagePreviewPage
    {
        public ImagePreviewPage()
        {
            // Builds the page's XAML-defined content; named elements exist only after this call.
            this.InitializeComponent();
        }
    }
}
