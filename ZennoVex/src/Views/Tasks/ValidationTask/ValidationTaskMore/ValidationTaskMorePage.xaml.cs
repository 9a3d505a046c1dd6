/*
 * Code-behind for a XAML page built on BasePage, with its markup compiled at build time and its
 * view model read from the binding context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ZennoVex.Controls.DropDownControl;
using ZennoVex.ViewModels.Tasks.ValidationTask.ValidationTaskMore;

using ZennoVex.Views.BaseViews;

namespace ZennoVex.Views.Tasks.ValidationTask.ValidationTaskMore
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ValidationTaskMorePage : BasePage
    {
        #region -- Public properties --

        /// <summary>
        /// Null when BindingContext is unset or of another type, since the as cast does not throw.
        /// </summary>
        public ValidationTaskMoreViewModel ViewModel => BindingContext as ValidationTaskMoreViewModel;

        #endregion


        #region -- Constructor --

        public ValidationTaskMorePage()
        {
            // Builds the controls declared in the page's XAML.
            InitializeComponent();
        }

        #endregion
    }
}
