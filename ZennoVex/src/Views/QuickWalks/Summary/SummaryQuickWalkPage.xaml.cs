/*
 * Code-behind for the quick-walk summary page that turns gestures into view-model commands. Each
 * photo, text and voice button opens its task creator, where a single tap passes
 * CreatingMode.Single and a long tap passes CreatingMode.Rapid. A menu tap removes a task through
 * the tapped gesture's parameter. Every handler depends on the binding context already holding the
 * view model.
 */
using ZennoVex.Models.QuickWalks;
using ZennoVex.ViewModels.QuickWalks.Summary;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.QuickWalks.Summary
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SummaryQuickWalkPage : BasePage
    {
        #region Properties

        /// <summary>
        /// Yields null when BindingContext is unset or of another type, so the handlers below must
        /// not fire before binding.
        /// </summary>
        public SummaryQuickWalkViewModel ViewModel => BindingContext as SummaryQuickWalkViewModel;

        #endregion Properties

        #region Constructors

        public SummaryQuickWalkPage()
        {
            // Builds the compiled XAML and wires the named handlers, so it must run first.
            InitializeComponent();
        }

        #endregion Constructors

        #region Button Events

        #region Photo Button

        private void Photo_OnSingleTapped(object sender, System.EventArgs e)
        {
            ViewModel.OpenPhotoTaskCreatorCommand.Execute(CreatingMode.Single);
        }

        private void Photo_OnLongTapped(object sender, System.EventArgs e)
        {
            ViewModel.OpenPhotoTaskCreatorCommand.Execute(CreatingMode.Rapid);
        }

        #endregion Photo Button

        #region Text Button

        private void Text_OnSingleTapped(object sender, System.EventArgs e)
        {
            ViewModel.OpenTextTaskCreatorCommand.Execute(CreatingMode.Single);
        }

        private void Text_OnLongTapped(object sender, System.EventArgs e)
        {
            ViewModel.OpenTextTaskCreatorCommand.Execute(CreatingMode.Rapid);
        }

        #endregion Text Button

        #region Voice Button

        private void Voice_OnSingleTapped(object sender, System.EventArgs e)
        {
            ViewModel.OpenVoiceTaskCreatorCommand.Execute(CreatingMode.Single);
        }

        private void Voice_OnLongTapped(object sender, System.EventArgs e)
        {
            ViewModel.OpenVoiceTaskCreatorCommand.Execute(CreatingMode.Rapid);
        }

        #endregion Voice Button
        private void MenuItem_Validate(object sender, System.EventArgs e)
        {
            // The cast works only when a tap gesture raises this event; its CommandParameter is
            // passed on as the task to remove.
            ViewModel.RemoveTaskCommand.Execute(((TappedEventArgs)e).Parameter);
        }

        #endregion Button Events
    }
}
