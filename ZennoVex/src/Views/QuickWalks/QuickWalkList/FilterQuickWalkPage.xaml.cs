/*
 * Page whose layout comes from compiled XAML and whose view model is read back from its binding
 * context.
 */
using Xamarin.Forms;

using ZennoVex.Resources;
using ZennoVex.ViewModels.QuickWalks.QuickWalkList;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.QuickWalks.QuickWalkList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterQuickWalkPage : BasePage
    {
        /// <summary>
        /// Yields null rather than throwing when BindingContext is unset or holds another type.
        /// </summary>
        public FilterQuickWalkViewModel ViewModel => BindingContext as FilterQuickWalkViewModel;

        public FilterQuickWalkPage()
        {
            InitializeComponent();
        }
    }
}
