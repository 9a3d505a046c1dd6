/*
 * Code-behind for a XAML-defined page that exposes its binding context as a typed view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ZennoVex.ViewModels.CustomForms.PreviousAnswers;

namespace ZennoVex.Views.CustomForms.PreviousAnswers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PreviousAnswersPage
    {
        /// <summary>
        /// Yields null, rather than throwing, when BindingContext is unset or holds another type.
        /// </summary>
        public PreviousAnswersViewModel ViewModel => BindingContext as PreviousAnswersViewModel;

        public PreviousAnswersPage ()
        {
            // Builds the XAML layout, so it must run before any named elements are used.
            InitializeComponent();
        }
    }
}
