/*
 * Forwards tapped menu items on a validation task summary page to the bound view model, passing
 * each tap's parameter to its validate or undo-validate command.
 */
using ZennoVex.ViewModels.Tasks.ValidationTask.ValidationTaskSummary;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Tasks.ValidationTask.ValidationTaskSummary
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ValidationTaskSummaryPage : BasePage
    {
        /// <summary>
        /// Null unless the binding context is a ValidationTaskSummaryViewModel.
        /// </summary>
        public ValidationTaskSummaryViewModel ViewModel => BindingContext as ValidationTaskSummaryViewModel;

        public ValidationTaskSummaryPage()
        {
            InitializeComponent();
        }
        private void MenuItem_Validate(object sender, System.EventArgs e)
        {
            // The cast expects tap-gesture arguments; any other event args would throw.
            ViewModel.ValidateTaskCommand.Execute(((TappedEventArgs)e).Parameter);
        }

        private void MenuItem_UndoValidate(object sender, System.EventArgs e)
        {
            ViewModel.UndoValidateTaskCommand.Execute(((TappedEventArgs)e).Parameter);
        }
    }
}
