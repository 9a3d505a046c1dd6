/*
 * Code-behind that turns taps into view-model commands. Each photo, text or voice handler opens
 * the task creator for its task type, in single mode on a single tap and rapid mode on a long tap.
 * A separate tap handler deletes the task passed as the gesture parameter. Every handler goes
 * through the view model taken from the binding context, so that context must be set before any
 * gesture fires.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZennoVex.Models.Tasks.QuickWalkTasks;
using ZennoVex.ViewModels.QuickWalks.Create;
using ZennoVex.Models.QuickWalks;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Resources;

namespace ZennoVex.Views.QuickWalks.Create
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateQuickWalkPage : ZennoVex.Views.BaseViews.BasePage
    {
        /// <summary>
        /// Read from BindingContext on every access, so it follows later context changes; it is
        /// null when the context is unset or of another type.
        /// </summary>
        public CreateQuickWalkViewModel ViewModel { get => BindingContext as CreateQuickWalkViewModel; }

        public CreateQuickWalkPage()
        {
            // Builds the XAML controls and attaches the tap handlers below.
            this.InitializeComponent();
        }

        private void Photo_OnSingleTapped(object sender, EventArgs e)
        {
            ViewModel.OpenTaskCreatorCommand.Execute(new CreateTaskParams { CreatedTaskType = QuickWalkTaskType.Photo, CreateTaskMode = CreatingMode.Single });
        }

        private void Photo_OnLongTapped(object sender, EventArgs e)
        {
            ViewModel.OpenTaskCreatorCommand.Execute(new CreateTaskParams { CreatedTaskType = QuickWalkTaskType.Photo, CreateTaskMode = CreatingMode.Rapid });
        }

        private void Text_OnSingleTapped(object sender, EventArgs e)
        {
            ViewModel.OpenTaskCreatorCommand.Execute(new CreateTaskParams { CreatedTaskType = QuickWalkTaskType.Text, CreateTaskMode = CreatingMode.Single });
        }

        private void Text_OnLongTapped(object sender, EventArgs e)
        {
            ViewModel.OpenTaskCreatorCommand.Execute(new CreateTaskParams { CreatedTaskType = QuickWalkTaskType.Text, CreateTaskMode = CreatingMode.Rapid });
        }

        private void Voice_OnSingleTapped(object sender, EventArgs e)
        {
            ViewModel.OpenTaskCreatorCommand.Execute(new CreateTaskParams { CreatedTaskType = QuickWalkTaskType.Voice, CreateTaskMode = CreatingMode.Single });
        }

        private void Voice_OnLongTapped(object sender, EventArgs e)
        {
            ViewModel.OpenTaskCreatorCommand.Execute(new CreateTaskParams { CreatedTaskType = QuickWalkTaskType.Voice, CreateTaskMode = CreatingMode.Rapid });
        }

        private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            // The pattern match skips deletion unless the event carries a QuickWalkTaskVm
            // parameter, so a null or differently typed parameter does nothing.
            if ((e as TappedEventArgs)?.Parameter is QuickWalkTaskVm task)
                ViewModel.TaskDeleteCommand.Execute(task);

        }
    }
}
