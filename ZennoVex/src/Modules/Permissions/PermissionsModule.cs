/*
 * Handles app and device permissions. The stored preference calls are passed to a
 * DevicePermissionsService that this class creates itself. The camera, gallery and storage checks
 * ask the OS for the current status and request the permission when it is not granted. If the
 * request is refused, a dialog offers to open the app settings. On Android, storage access counts
 * alongside camera access, and the gallery check uses storage access; on other platforms the
 * gallery check uses the Photos permission.
 */
using System;
using ZennoVex.Modules.Permissions.Models;
using Xamarin.Forms;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System.Threading.Tasks;
using ZennoVex.Modules.Permissions.Services;
using Acr.UserDialogs;
using ZennoVex.Resources;

namespace ZennoVex.Modules.Permissions
{
    public class PermissionsModule: IPermissionsModule
    {
        /// <summary>
        /// Built directly in the constructor rather than resolved from the locator, so each module
        /// instance has its own service.
        /// </summary>
        private readonly IDevicePermissionsService _devicePermissionsService;

        public PermissionsModule()
        {
            _devicePermissionsService = new DevicePermissionsService();
        }

        public async Task<PermissionModel> GetPermissions()
        {
            return await _devicePermissionsService.GetPermissions();
        }

        public async Task<SystemNotificationAlertState> GetSystemNotificationAlertState()
        {
            return await _devicePermissionsService.GetSystemAlertState();
        }

        /// <summary>
        /// The service method is async void, so this call returns before the stored list is
        /// written, and errors from that write do not reach the caller.
        /// </summary>
        public void AddNotificationPermission(PermissionModel permission)
        {
            _devicePermissionsService.AddNotificationPermission(permission);
        }

        public async Task<PermissionModel> GetNotificationPermission()
        {
            return await _devicePermissionsService.GetNotificationPermission();
        }

        public async Task<bool?> IsReceiveNotifications()
        {
            return await _devicePermissionsService.IsReceiveNotifications();
        }

        public void UpdateReceiveNotifications(bool allow)
        {
            _devicePermissionsService.UpdateReceiveNotifications(allow);
        }

        /// <summary>
        /// Returns true only when the camera, and on Android storage as well, is granted either at
        /// the first check or after the request.
        /// </summary>
        public async Task<bool> IsCameraGranted()
        {
            var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync<CameraPermission>();
            var isCameraStatusGranted = cameraStatus == PermissionStatus.Granted;
            // Starts as true so that on platforms other than Android only the camera status
            // decides the result.
            var isStorageStatusGranted = true;
            if (Device.RuntimePlatform == Device.Android)
            {
                var storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync<StoragePermission>();
                isStorageStatusGranted = storageStatus == PermissionStatus.Granted;
            }
            if (!isCameraStatusGranted || !isStorageStatusGranted)
            {
                // Read only on Android, where the storage request below always replaces this
                // Unknown value.
                var storagePermission = PermissionStatus.Unknown;
                PermissionStatus cameraPermission;
                if (Device.RuntimePlatform == Device.Android)
                {
                    // On Android, both permissions are requested whenever either one is missing,
                    // even if the other was already granted.
                    cameraPermission = await CrossPermissions.Current.RequestPermissionAsync<CameraPermission>();
                    storagePermission = await CrossPermissions.Current.RequestPermissionAsync<StoragePermission>();
                }
                else
                {
                    cameraPermission = await CrossPermissions.Current.RequestPermissionAsync<CameraPermission>();
                }

                isCameraStatusGranted = cameraPermission == PermissionStatus.Granted;


                if (Device.RuntimePlatform == Device.Android)
                {
                    isStorageStatusGranted = storagePermission == PermissionStatus.Granted;
                }

                // If access is still refused, the user chooses between Cancel, which returns false
                // at once, and Settings.
                if (!isCameraStatusGranted || !isStorageStatusGranted)
                {
                    var confirmSettings = await UserDialogs.Instance.ConfirmAsync(
                        AppStrings.PleaseVisitYourSettingsToAllowCamera,
                        AppStrings.CameraAccessRequired,
                        AppStrings.Settings,
                        AppStrings.Cancel);
                    if (!confirmSettings)
                    {
                        return false;
                    }
                    // Opening the settings does not change the flags, so the method still returns
                    // false. For example, if the camera is denied and the user taps Settings, the
                    // result is false and the caller must check again later.
                    CrossPermissions.Current.OpenAppSettings();
                }
            }

            return isCameraStatusGranted && isStorageStatusGranted;
        }

        /// <summary>
        /// On Android, gallery access means storage access; on other platforms it means the
        /// Essentials Photos permission.
        /// </summary>
        public async Task<bool> IsGalleryGranted()
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                return await IsStorageAccessGranted();
            }
            return await IsPhotosAccessGranted();
        }

        /// <summary>
        /// Uses Xamarin.Essentials rather than Plugin.Permissions, and any exception during the
        /// check, the request or the dialog returns false.
        /// </summary>
        public async Task<bool> IsPhotosAccessGranted()
        {
            try
            {
                var photoStatus = await Xamarin.Essentials.Permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.Photos>();
                var isPhotosAccessGranted = photoStatus == Xamarin.Essentials.PermissionStatus.Granted;
                if (!isPhotosAccessGranted)
                {
                    var photoAccess = await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.Photos>();
                    isPhotosAccessGranted = photoAccess == Xamarin.Essentials.PermissionStatus.Granted;
                    if (!isPhotosAccessGranted)
                    {
                        // Reuses the camera dialog texts, so the user sees the camera prompt for
                        // photo access too.
                        var confirmSettings = await UserDialogs.Instance.ConfirmAsync(
                            AppStrings.PleaseVisitYourSettingsToAllowCamera,
                            AppStrings.CameraAccessRequired,
                            AppStrings.Settings,
                            AppStrings.Cancel);
                        if (!confirmSettings)
                        {
                            return false;
                        }
                        CrossPermissions.Current.OpenAppSettings();
                        
                    }
                }
                return isPhotosAccessGranted;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Follows the same check, request, then dialog pattern as the camera check, but for
        /// storage alone and on any platform.
        /// </summary>
        public async Task<bool> IsStorageAccessGranted()
        {
            var storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync<StoragePermission>();
            var isStorageStatusGranted = storageStatus == PermissionStatus.Granted;

            if (!isStorageStatusGranted)
            {
                PermissionStatus storagePermission = await CrossPermissions.Current.RequestPermissionAsync<StoragePermission>();
                isStorageStatusGranted = storagePermission == PermissionStatus.Granted;

                if (!isStorageStatusGranted)
                {
                    var confirmSettings = await UserDialogs.Instance.ConfirmAsync(
                        AppStrings.PleaseVisitYourSettingsToAllowCamera,
                        AppStrings.CameraAccessRequired,
                        AppStrings.Settings,
                        AppStrings.Cancel);
                    if (!confirmSettings)
                    {
                        return false;
                    }
                    CrossPermissions.Current.OpenAppSettings();
                }
            }
            return isStorageStatusGranted;
        }
    }
}
