/*
 * Declares notification alert state, the stored notification permission and opt-in flag, and
 * asynchronous camera, gallery, photos and storage checks.
 */
using System.Threading.Tasks;
using ZennoVex.Modules.Permissions.Models;
using ZennoVex.Modules.Permissions.Services;

namespace ZennoVex.Modules.Permissions
{
    public interface IPermissionsModule
    {
        Task<SystemNotificationAlertState> GetSystemNotificationAlertState();

        void AddNotificationPermission(PermissionModel permission);

        Task<PermissionModel> GetNotificationPermission();

        /// <summary>
        /// Returns bool?, so callers must treat null as a third answer besides true and false.
        /// </summary>
        Task<bool?> IsReceiveNotifications();

        void UpdateReceiveNotifications(bool allow);

        Task<bool> IsCameraGranted();

        Task<bool> IsGalleryGranted();

        Task<bool> IsPhotosAccessGranted();

        Task<bool> IsStorageAccessGranted();
    }
}
