/*
 * Holds one user's permission choices and push token, keyed by UserId, with the camera,
 * microphone, notification and first-launch alert flags all defaulting to true.
 */
using ZennoVex.Modules.Permissions.Services;

namespace ZennoVex.Modules.Permissions.Models
{
    public class PermissionModel
    {
        public bool IsCameraAccess { get; set; } = true;
        public string PushNotificationToken { get; set; }
        public bool IsMicrophoneAccess = true;
        public bool IsReceiveNotifications = true;
        public bool ShowNotificationAlertAtFirstLaunch { get; set; } = true;
        public long UserId { get; set; }
    }
}
