/*
 * Keeps a text editor view's top padding matched to the device and screen height, and focuses the
 * editor when the view is shown. Padding is recomputed whenever the width changes or the view
 * becomes visible.
 */
using System;
using ZennoVex.Services.Utilities.Device;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.QuickWalks.ToolCreator.TextCreator
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TextCreatorPage : ContentView
    {
        public TextCreatorPage()
        {
            InitializeComponent();
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == nameof(Width))
            {
                ChangePadding();
            }

            // Only a change to visible counts; hiding the view leaves padding and focus alone.
            if (propertyName == nameof(IsVisible) && IsVisible)
            {
                ChangePadding();
                TextCreatorAppeared();
            }
        }

        private void TextCreatorAppeared() =>
            Device.BeginInvokeOnMainThread(() => { TextEditor.Focus(); });

        private void EmptyGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
        }

        private void ChangePadding()
        {
            double padding;

            if (!DeviceService.IsLandscapeTabletMode && DeviceInfo.Idiom != DeviceIdiom.Phone)
            {
                // For a screen height of 1000 this gives 400; for 150 it would be -25, so it is
                // clamped to 0.
                padding = Math.Max(0,
                    (DeviceService.GetScreenHeight / 2) - 100);
            }
            else
            {
                // For example, a screen height of 1000 gives a top padding of 250.
                padding = DeviceService.GetScreenHeight / 4;
            }

            ContainerStackLayout.Padding = new Thickness(0, padding, 0, 0);
        }
    }
}
