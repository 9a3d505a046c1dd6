/*
 * Code-behind of a compiled XAML page that builds its controls and reads its binding context as a
 * typed view model.
 */
using ZennoVex.ViewModels.WarningDetail;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.WarningDetail
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WarningDetailPage : BasePage
    {
        /// <summary>
        /// This is null while BindingContext is unset or holds another type.
        /// </summary>
        public WarningDetailViewModel ViewModel => BindingContext as WarningDetailViewModel;

        public WarningDetailPage()
        {
            InitializeComponent();
        }
    }
}
