// Stand-in for the Plugin.Permissions package: device permissions, all granted on this device stand-in.
using System;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions.Abstractions
{
    public enum PermissionStatus
    {
        Denied,
        Disabled,
        Granted,
        Restricted,
        Unknown,
    }
}

namespace Plugin.Permissions
{
    public abstract class BasePermission
    {
    }

    public class CameraPermission : BasePermission
    {
    }

    public class StoragePermission : BasePermission
    {
    }

    public class SpeechPermission : BasePermission
    {
    }

    public static class CrossPermissions
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();
    }

    public class PermissionsImplementation
    {
        /// <summary>What each check and request answers; a device stand-in may change it.</summary>
        public PermissionStatus Status { get; set; } = PermissionStatus.Granted;

        /// <summary>How many times the app opened its settings page.</summary>
        public int AppSettingsOpened { get; private set; }

        public Task<PermissionStatus> CheckPermissionStatusAsync<T>() where T : BasePermission, new()
        {
            return Task.FromResult(Status);
        }

        public Task<PermissionStatus> RequestPermissionAsync<T>() where T : BasePermission, new()
        {
            return Task.FromResult(Status);
        }

        public bool OpenAppSettings()
        {
            AppSettingsOpened++;
            return true;
        }
    }
}
