/*
 * Code-behind for a Xamarin.Forms page built on BasePage, whose XAML is compiled at build time.
 */
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.FileUpload
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FileUploadPage : BasePage
    {
        public FileUploadPage()
        {
            // Builds the controls declared in the page's XAML; without this call the page shows
            // none of them.
            InitializeComponent();
        }
    }
}
