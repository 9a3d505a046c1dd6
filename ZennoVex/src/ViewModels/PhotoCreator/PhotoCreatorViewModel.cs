/*
 * Drives a camera screen that hands captured photos back through the OnTakePicture callback. In
 * rapid mode, chosen by a CreatingMode navigation argument, each shot is resized and passed on at
 * once. Otherwise the shot is held in ImageData as a preview. From there CloseCamera passes it on
 * resized, RetakePhoto discards it, or OpenEditor sends it to the image editor, whose non-empty
 * result is passed on. A null or empty capture shows a toast and closes the screen.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Splat;
using ZennoVex.Helpers;
using ZennoVex.Providers.ImageService;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.ImageEditor;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using ZennoVex.Resources;
using ZennoVex.Models.QuickWalks;
using ZennoVex.Providers.ToastNotifier;
using ToastNotifier = ZennoVex.Providers.ToastNotifier;

namespace ZennoVex.ViewModels.PhotoCreator
{
    public class PhotoCreatorViewModel : BaseViewModel
    {
        private bool _isRapidMode;
        private bool _isSwitchCameraAvailable;
        private bool _isPreviewVisible;
        private byte[] _imageData;

        /// <summary>
        /// Set by the opening screen to receive image bytes, and cleared in Dispose so this view
        /// model drops the delegate.
        /// </summary>
        public Action<byte[]> OnTakePicture;

        public bool IsRapidMode
        {
            get => _isRapidMode;
            set
            {
                _isRapidMode = value;
                OnPropertyChanged(nameof(IsRapidMode));
                OnPropertyChanged(nameof(FinishButtonText));
            }
        }

        public bool IsSwitchCameraAvailable
        {
            get => _isSwitchCameraAvailable;
            set
            {
                _isSwitchCameraAvailable = value;
                OnPropertyChanged(nameof(IsSwitchCameraAvailable));
            }
        }

        public bool IsPreviewVisible
        {
            get => _isPreviewVisible;
            set
            {
                // Showing or hiding the preview changes FinishButtonText too, so both are
                // re-announced.
                _isPreviewVisible = value;
                OnPropertyChanged(nameof(IsPreviewVisible));
                OnPropertyChanged(nameof(FinishButtonText));
                OnPropertyChanged(nameof(IsSwitchCameraAvailable));
            }
        }

        public byte[] ImageData
        {
            get => _imageData;
            set
            {
                _imageData = value;
                OnPropertyChanged(nameof(ImageData));
                OnPropertyChanged(nameof(ImageDataSource));
            }
        }

        public ImageSource ImageDataSource
        {
            // A new MemoryStream is made each time the source asks for a stream, so the same bytes
            // can be read more than once. The source is null while no image is held.
            get => ImageData != null
                ? ImageSource.FromStream((() => new MemoryStream(ImageData)))
                : null;
        }

        public string FinishButtonText
        {
            // Example: rapid mode or a visible preview shows Done. Otherwise CloseCamera passes
            // nothing on, so the button reads Cancel.
            get => IsRapidMode || IsPreviewVisible ? AppStrings.Done : AppStrings.Cancel;
        }

        /// <summary>
        /// Starts true on Android and false elsewhere. The setter ignores writes on other
        /// platforms, so there the value stays false.
        /// </summary>
        private bool _isPictureTaking = Device.RuntimePlatform == Device.Android;

        public bool IsPictureTaking
        {
            get => _isPictureTaking;
            set
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    _isPictureTaking = value;
                    OnPropertyChanged(nameof(IsPictureTaking));
                }
            }
        }

        public ICommand CloseCameraCommand => new LockedCommand(CloseCamera);
        public ICommand PictureTakenCommand => new LockedCommand(PictureTaken);
        public ICommand OpenEditorCommand => new LockedCommand(OpenEditor);
        public ICommand RetakePhotoCommand => new LockedCommand(RetakePhoto);
        public override bool AllowOfflineExecution { get; set; } = true;

        public PhotoCreatorViewModel()
        {
            PageBar = PageBarType.EmptyBar;
            IsDataAvailable = true;
            IsSaveBtnVisible = false;
        }

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);

            // Without a CreatingMode argument, IsRapidMode stays false and shots go to the
            // preview.
            if (navigationData is CreatingMode)
            {
                var mode = (CreatingMode)navigationData;
                IsRapidMode = mode == CreatingMode.Rapid;
            }
        }

        public override void Dispose()
        {
            OnTakePicture = null;
            base.Dispose();
        }

        private async Task PictureTaken(object param)
        {
            // A null parameter is treated as a camera failure: a toast is shown and the screen
            // closes.
            if (param == null)
            {
                StringHelper.ToToast(AppStrings.CameraNotAvailable, Providers.ToastNotifier.ToastType.Info);
                await NavigationService.CloseAsync(this, true);
                return;
            }

            // A parameter that is neither null nor a byte array is ignored.
            var data = param as byte[];
            if (data != null)
            {
                // An empty byte array is handled like the null case.
                if (!data.Any())
                {
                    StringHelper.ToToast(AppStrings.CameraNotAvailable, Providers.ToastNotifier.ToastType.Info);
                    await NavigationService.CloseAsync(this, true);
                    return;
                }

                if (IsRapidMode)
                {
                    // Rapid mode delivers each shot immediately after resizing and keeps the
                    // camera open for the next one.
                    OnTakePicture?.Invoke(Locator.Current.GetService<IImageServiceProvider>().ResizeImage(data));
                }
                else
                {
                    IsPreviewVisible = true;
                    ImageData = data;
                }
            }
        }

        private async Task CloseCamera()
        {
            // Only a previewed shot is delivered on close. In rapid mode the shots were already
            // delivered, so closing just leaves.
            if (IsPreviewVisible)
            {
                OnTakePicture?.Invoke(Locator.Current.GetService<IImageServiceProvider>().ResizeImage(ImageData));
            }

            await NavigationService.CloseAsync(this, true);
        }

        private async Task OpenEditor()
        {
            if (ImageData == null || ImageData.Length == 0)
            {
                return;
            }

            var imageEditor = await NavigationService.OpenModalAsync<ImageEditorViewModel>(
                Locator.Current.GetService<IImageServiceProvider>().ResizeImage(ImageData, 0, 0));
            if (imageEditor != null)
            {
                // Only a non-empty byte array returned by the editor reaches OnTakePicture, and
                // the camera screen itself stays open.
                imageEditor.OnCloseCallback = param =>
                {
                    if (param is byte[] bytes && bytes.Length > 0)
                    {
                        OnTakePicture?.Invoke(bytes);
                    }
                };
            }
        }

        private void RetakePhoto()
        {
            // Hiding the preview and dropping the bytes returns to live capture and restores
            // Cancel as the finish text.
            IsPreviewVisible = false;
            ImageData = null;
        }
    }
}
