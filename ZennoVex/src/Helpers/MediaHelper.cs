/*
 * Lets the user add images from the camera or the gallery. An action sheet picks the source and
 * the matching permission is checked; then either the photo creator modal opens or the single or
 * multi picker runs. Each picked or taken image is resized through the image service and checked
 * against the size limit, with a toast when it is too large. Results reach the caller through
 * callbacks, and the per-image callback is invoked on the main thread. Services are resolved from
 * the Splat locator on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Models.QuickWalks;
using ZennoVex.Modules.Permissions;
using ZennoVex.Providers.ImageService;
using ZennoVex.Providers.MultiMediaPickerService;
using ZennoVex.Providers.ToastNotifier;
using ZennoVex.Resources;
using ZennoVex.Services.Navigation;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.PhotoCreator;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ZennoVex.Helpers
{
    public static class MediaHelper
    {
        #region Constants

        /// <summary>
        /// Upper bound compared with ArrayHelper.GetSizeInMB after resizing; images above it bring
        /// the MaxPhotoSizeError10 toast.
        /// </summary>
        private static double maxFileSize = 10d;

        #endregion Constants

        #region Methods

        /// <summary>
        /// For the gallery, returns once picking ends. For the camera, returns once the modal is
        /// open, and the callbacks fire later, each time the modal reports a picture. A None mode,
        /// from cancel or denied permission, does nothing.
        /// </summary>
        public static async Task CreateAttachment(Action<byte[]> onAttachmentCallback, Action<List<byte[]>> onMultiAttachmentCallback = null, bool isSwitchCameraAvailable = false, bool galleryMultiMode = true)
        {
            var navigationService = Locator.Current.GetService<INavigationService>();
            var imageService = Locator.Current.GetService<IImageServiceProvider>();

            var mode = await AskMediaMode();
            if (mode == MediaMode.Photo)
            {
                var photoCreatorViewModel = await navigationService.OpenModalAsync<PhotoCreatorViewModel>(null, vmInit =>
                {
                    vmInit.IsSwitchCameraAvailable = isSwitchCameraAvailable;                 
                });
                if (photoCreatorViewModel != null)
                {
                    photoCreatorViewModel.OnTakePicture = imageData =>
                    {
                        if (imageData?.Length > 0)
                            imageData = imageService.ResizeImage(imageData, -1, -1);

                        // An oversized shot is not dropped. Both callbacks still run with null in
                        // its place: a 12 MB shot gives onMultiAttachmentCallback a one-item list
                        // holding null, and gives onAttachmentCallback null.
                        if (ArrayHelper.GetSizeInMB(imageData) > maxFileSize)
                        {
                            StringHelper.ToToast(AppStrings.MaxPhotoSizeError10, ToastType.Error);
                            imageData = null;
                        }

                        onMultiAttachmentCallback?.Invoke(new List<byte[]>
                        {
                            imageData
                        });
                        
                        // Xamarin iOS error workaround
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            onAttachmentCallback?.Invoke(imageData);
                        });
                    };
                };
            }
            else if (mode == MediaMode.Gallery)
            {
                // Stays null when the single pick returns nothing, and is null when PickPhotos
                // fails. onMultiAttachmentCallback receives that null, while the per-item loop is
                // skipped.
                List<byte[]> imageDataList = null;

                if (galleryMultiMode)
                {
                    var sourceList = await PickPhotos();
                    imageDataList = sourceList;
                }
                else
                {
                    var imageData = await PickPhoto();
                    if (imageData != null && imageData.Any())
                    {
                        imageDataList = new List<byte[]>
                        {
                            imageData
                        };
                    }
                }

                onMultiAttachmentCallback?.Invoke(imageDataList);
                
                // Xamarin iOS error workaround
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (imageDataList != null)
                    {
                        foreach (var data in imageDataList)
                        {
                            onAttachmentCallback?.Invoke(data);
                        }
                    }
                });
            }
        }

        public static async Task CreateAttachmentInRapidMode(Action<byte[]> onAttachmentCallback, CloseCallbackDelegate onCloseCallback = null)
        {
            var permissionsService = Locator.Current.GetService<IPermissionsModule>();
            // Only the camera is used here, so only camera permission is checked; denial returns
            // without opening anything.
            var isPermissionGranted = await permissionsService.IsCameraGranted();
            if (!isPermissionGranted)
            {
                return;
            }
            var navigationService = Locator.Current.GetService<INavigationService>();

            var photoCreatorViewModel = await navigationService.OpenModalAsync<PhotoCreatorViewModel>(CreatingMode.Rapid);
            if (photoCreatorViewModel == null)
            {
                return;
            }
            // Unlike CreateAttachment, rapid mode passes pictures through without resizing or a
            // size check, dropping only null or empty ones.
            photoCreatorViewModel.OnTakePicture = data =>
            {
                if (data != null && data.Any())
                {
                    onAttachmentCallback.Invoke(data);
                }
            };
            // Forwarded so the caller learns when the modal closes; a null onCloseCallback is
            // allowed.
            photoCreatorViewModel.OnCloseCallback = param => {
                onCloseCallback?.Invoke(param);
            };;
        }


        public static async Task<MediaMode> AskMediaMode()
        {
            var permissionsService = Locator.Current.GetService<IPermissionsModule>();

            var source = await UserDialogs.Instance.ActionSheetAsync(AppStrings.AddPhoto, AppStrings.Cancel, null, default, AppStrings.Camera, AppStrings.Gallery);
            // The action sheet returns the chosen button text, so the choice is found by comparing
            // that text with the localized labels, ignoring case. Cancel or dismissal matches
            // neither label and ends as None.
            if (string.Compare(source, AppStrings.Camera, StringComparison.CurrentCultureIgnoreCase) == 0)
            {
                // A denied permission falls through to None rather than reporting the chosen
                // source.
                if (await permissionsService.IsCameraGranted())
                {
                    return MediaMode.Photo;
                }
            }
            else if (string.Compare(source, AppStrings.Gallery, StringComparison.CurrentCultureIgnoreCase) == 0)
            {
                if (await permissionsService.IsGalleryGranted())
                {
                    return MediaMode.Gallery;
                }
            }

            return MediaMode.None;
        }

        public static async Task<byte[]> PickPhoto()
        {
            try
            {
                var imageService = Locator.Current.GetService<IImageServiceProvider>();

                // Null when the user cancels the picker.
                var photo = await MediaPicker.PickPhotoAsync();
                if (photo == null)
                    return null;

                byte[] imageData;
                using (var stream = await photo.OpenReadAsync())
                    imageData = stream.ToArray();

                if (imageData?.Length > 0)
                    imageData = imageService.ResizeImage(imageData, -1, -1);

                if (ArrayHelper.GetSizeInMB(imageData) > maxFileSize)
                {
                    StringHelper.ToToast(AppStrings.MaxPhotoSizeError10, ToastType.Error);
                    return null;
                }

                return imageData;
            }
            catch
            {
                // Any failure, including reading or resizing, is reported as null, the same as
                // cancelling.
                return null;
            }
        }

        public static async Task<List<byte[]>> PickPhotos()
        {
            try
            {
                var imageService = Locator.Current.GetService<IImageServiceProvider>();
                var multiMediaPickerService = Locator.Current.GetService<IMultiMediaPickerService>();

                // Collects accepted images. It stays empty when nothing is picked; null is
                // returned only if the outer code throws.
                var imageDataList = new List<byte[]>();
                var photoPaths = await multiMediaPickerService.PickPhotosAsync();
                if (photoPaths != null && photoPaths.Count > 0)
                {
                    foreach (var item in photoPaths)
                    {
                        // A file that fails to read or resize is skipped silently, and the rest
                        // are kept.
                        try
                        {
                            // Each path becomes a FileResult so it can be read like a MediaPicker
                            // result.
                            var photo = new FileResult(item);
                            byte[] imageData;
                            using (var stream = await photo.OpenReadAsync())
                                imageData = stream.ToArray();

                            if (imageData?.Length > 0)
                                imageData = imageService.ResizeImage(imageData, -1, -1);

                            // Each oversized image shows its own toast and is skipped; three picks
                            // with one over the limit return two arrays.
                            if (ArrayHelper.GetSizeInMB(imageData) > maxFileSize)
                            {
                                StringHelper.ToToast(AppStrings.MaxPhotoSizeError10, ToastType.Error);
                                continue;
                            }
                            
                            imageDataList.Add(imageData);
                        }
                        catch
                        {
                        }
                    }
                }

                return imageDataList;
            }
            catch
            {
                return null;
            }
        }

        #endregion Methods

        #region Nested Types

        /// <summary>
        /// Result of AskMediaMode; None covers cancel and denied permission.
        /// </summary>
        public enum MediaMode
        {
            None,
            Photo,
            Gallery
        }

        #endregion Nested Types
    }
}
