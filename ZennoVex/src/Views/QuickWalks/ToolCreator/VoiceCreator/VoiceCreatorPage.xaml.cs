/*
 * Shows the voice-recording step of quick-walk creation and reaches its view model through the
 * content's binding context. Each size allocation recomputes the container's top padding from the
 * screen height and applies it after half a second. A tap installs a recording-state callback on
 * the view model, pulses the Lottie animation, then toggles recording.
 */
using ZennoVex.Services.Utilities.Device;
using ZennoVex.ViewModels.QuickWalks.Create;
using ZennoVex.ViewModels.QuickWalks.ToolCreator.VoiceCreator;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.QuickWalks.ToolCreator.VoiceCreator
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VoiceCreatorPage : ContentView
    {
        /* #region Properties */

        public VoiceCreatorViewModel ViewModel => ((CreateQuickWalkViewModel) Content.BindingContext).VoiceCreatorViewModel;

        /* #endregion */


        public VoiceCreatorPage()
        {
            InitializeComponent();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Runs on every size allocation, so the padding follows rotation or resizing.
            ChangePadding();
        }

        private async Task ChangePadding()
        {
            double topPadding = 0;

            if (!DeviceService.IsLandscapeTabletMode && DeviceInfo.Idiom != DeviceIdiom.Phone)
            {
                // Tablet not in landscape tablet mode, e.g. height 1000 gives 400; Math.Max stops
                // heights under 200 from giving a negative padding.
                topPadding = Math.Max(0, DeviceService.GetScreenHeight / 2 - 100);
            }
            else
            {
                // Phones and landscape tablets use a quarter of the height, e.g. 1000 gives 250.
                topPadding = DeviceService.GetScreenHeight / 4;

            }

            await Task.Delay(500);
            // Only the top padding changes; left and right are kept and bottom is set to 0.
            VoiceContainerStackLayout.Padding = new Thickness(VoiceContainerStackLayout.Padding.Left,
                topPadding, VoiceContainerStackLayout.Padding.Right, 0);
        }

        private async void VoiceAnimation_OnOnFinishedAnimation(object sender, EventArgs e)
        {
            // Each time the animation finishes, it grows by 20% and returns to normal size within
            // about 150 ms.
            await VoiceAnimation.ScaleTo(1.2, 50, Easing.Linear);
            await Task.Delay(50);
            await VoiceAnimation.ScaleTo(1, 50, Easing.Linear);
        }

        private async void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            // Assigned again on every tap, so the view model holds only the latest callback; true
            // starts the animation.
            ViewModel.OnVoiceRecording = (param) =>
            {
                if (param)
                {
                    VoiceAnimation.RepeatMode = Lottie.Forms.RepeatMode.Reverse;
                    VoiceAnimation.PlayAnimation();
                }
                else
                {

                    VoiceAnimation.RepeatMode = Lottie.Forms.RepeatMode.Reverse;
                }
            };

            await VoiceAnimation.ScaleTo(0.8, 50, Easing.Linear);
            await Task.Delay(50);
            await VoiceAnimation.ScaleTo(1, 50, Easing.Linear);

            // Recording toggles only after the press pulse ends, about 150 ms after the tap.
            ViewModel.ToggleRecordCommand.Execute(null);
        }

        private void EmptyGestureRecognizer_OnTapped(object sender, EventArgs e)
        {

        }
    }
}
