/*
 * Code-behind for a camera page that lays out its button bar and relays the user's actions to the
 * camera preview control. Initialize subscribes to app orientation changes and to the preview's
 * PreviewAvailable event, and Dispose releases the camera and removes both subscriptions. The view
 * model's IsPictureTaking flag is set when a photo is requested and cleared again when the preview
 * reports it is available.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZennoVex.Controls.CameraViewControl;
using ZennoVex.Services.Utilities.Device;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.Views.BaseViews;
using ZennoVex.ViewModels.PhotoCreator;

namespace ZennoVex.Views.PhotoCreator
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PhotoCreatorPage : BasePage
    {
        /// <summary>
        /// Null when the binding context is not a PhotoCreatorViewModel; only OnPreviewAvailable
        /// checks for that.
        /// </summary>
        public PhotoCreatorViewModel ViewModel => BindingContext as PhotoCreatorViewModel;

        public PhotoCreatorPage()
        {
            InitializeComponent();
        }

        public override void Initialize()
        {
            base.Initialize();
            ZennoVexApp.PageOrientationChanged += OnOrientationChanged;
            // Applies the layout for the current orientation right away instead of waiting for the
            // first change event.
            InvalidateView();
            CameraPreview.PreviewAvailable += OnPreviewAvailable;
        }

        public override void Dispose()
        {
            DisposeCamera();
            ZennoVexApp.PageOrientationChanged -= OnOrientationChanged;
            CameraPreview.PreviewAvailable -= OnPreviewAvailable;
            base.Dispose();
        }

        private void OnOrientationChanged(object sender, EventArgs e)
        {
            // Increments the preview's redraw counter before the buttons are laid out again.
            CameraPreview.RequestRedrawCount++;
            InvalidateView();
        }

        private void InvalidateView()
        {
            // In landscape tablet mode the buttons form a column 110 wide at the right edge with
            // 32 padding top and bottom; otherwise they form a row 110 high along the bottom with
            // 32 padding left and right. A request of -1 clears the fixed size on the other axis.
            ButtonsStack.Padding = DeviceService.IsLandscapeTabletMode ? new Thickness(0, 32, 0, 32) : new Thickness(32, 0, 32, 0);
            ButtonsStack.VerticalOptions = DeviceService.IsLandscapeTabletMode ? LayoutOptions.Fill : LayoutOptions.End;
            ButtonsStack.HorizontalOptions = DeviceService.IsLandscapeTabletMode ? LayoutOptions.End : LayoutOptions.Fill;
            ButtonsStack.HeightRequest = DeviceService.IsLandscapeTabletMode ? -1 : 110;
            ButtonsStack.WidthRequest = DeviceService.IsLandscapeTabletMode ? 110 : -1;
            BtnEdit.VerticalOptions = DeviceService.IsLandscapeTabletMode ? LayoutOptions.Start : LayoutOptions.Center;
            BtnEdit.HorizontalOptions = DeviceService.IsLandscapeTabletMode ? LayoutOptions.Center : LayoutOptions.Start;
            BtnSwitch.VerticalOptions = DeviceService.IsLandscapeTabletMode ? LayoutOptions.Start : LayoutOptions.Center;
            BtnSwitch.HorizontalOptions = DeviceService.IsLandscapeTabletMode ? LayoutOptions.Center : LayoutOptions.Start;
            BtnFinish.VerticalOptions = DeviceService.IsLandscapeTabletMode ? LayoutOptions.End : LayoutOptions.Center;
            BtnFinish.HorizontalOptions = DeviceService.IsLandscapeTabletMode ? LayoutOptions.Center : LayoutOptions.End;
        }

        private void DisposeCamera()
        {
            CameraPreview.OnDisposeCamera();
        }

        void OnPreviewAvailable(object sender, EventArgs args)
        {
            if (ViewModel != null)
            {
                // Clears the flag that OnTakePhotoClicked set.
                ViewModel.IsPictureTaking = false;
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Runs the view model's close command first, then the default back handling.
            ViewModel.CloseCameraCommand.Execute(null);
            return base.OnBackButtonPressed();
        }

        private void OnTakePhotoClicked(object sender, EventArgs e)
        {
            // Set before the capture starts so the view model sees it at once.
            ViewModel.IsPictureTaking = true;
            CameraPreview.OnTakePicture();
        }

        private void BtnSwitch_OnClicked(object sender, EventArgs e)
        {
            CameraPreview.OnSwitchCameraSide();
        }
    }
}
