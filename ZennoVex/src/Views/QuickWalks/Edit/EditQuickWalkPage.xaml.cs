/*
 * Code-behind for a compiled-XAML page that exposes its binding context as the quick-walk edit
 * view model.
 */
using ZennoVex.Resources;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.QuickWalks.Edit;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.QuickWalks.Edit
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditQuickWalkPage : BasePage
    {
        /// <summary>
        /// Yields null, not an exception, when BindingContext is unset or holds another type.
        /// </summary>
        public EditQuickWalkViewModel ViewModel => BindingContext as EditQuickWalkViewModel;

        public EditQuickWalkPage()
        {
            InitializeComponent();
        }
    }
}
