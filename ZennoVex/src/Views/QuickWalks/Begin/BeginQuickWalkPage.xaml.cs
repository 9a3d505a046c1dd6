/*
 * Code-behind for the quick walk start page, which turns taps on the action images into view model
 * commands and adapts the layout to the device and its size. Each creator (photo, text, voice)
 * opens in Single mode on a single tap and in Rapid mode on a long tap. OnSizeAllocated reruns on
 * every size change and resets padding and image heights for the current mode. The auto-nudge
 * switch forwards its toggle state to the view model and keeps the grid's accessibility name in
 * step.
 */
using System;
using System.Linq;
using FFImageLoading;
using Lottie.Forms;
using Syncfusion.SfPicker.XForms;
using ZennoVex.CustomViews;
using ZennoVex.Models.QuickWalks;
using ZennoVex.Resources;
using ZennoVex.Services.Utilities.Device;
using ZennoVex.ViewModels.QuickWalks.Begin;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Image = Xamarin.Forms.Image;

namespace ZennoVex.Views.QuickWalks.Begin
{
    public partial class BeginQuickWalkPage : BasePage
    {
        private const double MinPadding = 0;
        /// <summary>
        /// Yields null when the BindingContext is not a BeginQuickWalkViewModel.
        /// </summary>
        public BeginQuickWalkViewModel ViewModel => BindingContext as BeginQuickWalkViewModel;

        public BeginQuickWalkPage()
        {
            InitializeComponent();
        }

        public override void Initialize()
        {
            base.Initialize();

            if (!ViewModel.VoiceBtnEnabled)
            {
                // A zero width collapses the grid's third column so it takes no space.
                ActionsGrid.ColumnDefinitions[2].Width = 0;
            }
        }

        private void Photo_OnSingleTapped(object sender, EventArgs e)
        {
            ViewModel.OpenPhotoTaskCreatorCommand.Execute(CreatingMode.Single);
        }

        private void Photo_OnLongTapped(object sender, EventArgs e)
        {
            ViewModel.OpenPhotoTaskCreatorCommand.Execute(CreatingMode.Rapid);
        }

        private void Text_OnSingleTapped(object sender, EventArgs e)
        {
            ViewModel.OpenTextTaskCreatorCommand.Execute(CreatingMode.Single);
        }

        private void Text_OnLongTapped(object sender, EventArgs e)
        {
            ViewModel.OpenTextTaskCreatorCommand.Execute(CreatingMode.Rapid);
        }

        private void Voice_OnSingleTapped(object sender, EventArgs e)
        {
            ViewModel.OpenVoiceTaskCreatorCommand.Execute(CreatingMode.Single);
        }

        private void Voice_OnLongTapped(object sender, EventArgs e)
        {
            ViewModel.OpenVoiceTaskCreatorCommand.Execute(CreatingMode.Rapid);
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Landscape tablets and phones in any orientation get padding from the width; other
            // layouts fall through to the fixed values at the end.
            if (DeviceService.IsLandscapeTabletMode || Device.Idiom == TargetIdiom.Phone)
            {
                // For example, a width of 600 gives 100 on the left and right.
                var normalPadding = Math.Max(width / 6, MinPadding);
                if (DeviceService.IsLandscapePhoneMode)
                {
                    ActionsGrid.Padding = new Thickness(normalPadding, 10, normalPadding, 20);
                    // Every LongTappableImage anywhere under the grid is shrunk to a height of 30.
                    ActionsGrid.Descendants().Where(x => x is LongTappableImage).ForEach(y => ((View)y).HeightRequest = 30);
                    ImgQuickwalkBackground.HeightRequest = 30;
                    return;
                }
                ActionsGrid.Padding = new Thickness(normalPadding, 28);
                // -1 clears the height request, undoing the 30 set in landscape phone mode when
                // the orientation changes.
                ActionsGrid.Descendants().Where(x => x is LongTappableImage).ForEach(y => ((View)y).HeightRequest = -1);
                ImgQuickwalkBackground.HeightRequest = Device.RuntimePlatform == Device.Android ? 120 : 140;
                return;
            }
            ImgQuickwalkBackground.HeightRequest = 300;
            ActionsGrid.Padding= new Thickness(182, 48);
        }

        private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            // Only toggle events carry a state; other event args are ignored.
            if (e is ToggledEventArgs state)
            {
                ViewModel?.SelectNotifyAutoNudgeCommand?.Execute(state.Value);
                SetAccessibilityText();
            }
        }
        private void SetAccessibilityText()
        {
            var stateText = Switch.IsToggled ? AppStrings.Selected : AppStrings.NotSelected;
            // The spoken name is the label text followed by the selected or not selected state.
            gridAutonudge.SetValue(AutomationProperties.NameProperty, $"{label.FormattedText} {stateText}");
        }

        private void Label_OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Rebuild the name when the label text changes so it never reads stale text; the
            // XAML sets the text before it creates the switch.
            if (e.PropertyName == nameof(label.FormattedText) && Switch != null)
            {
                SetAccessibilityText();
            }
        }
    }
}
