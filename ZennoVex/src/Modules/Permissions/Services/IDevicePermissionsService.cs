/*
 * Declares device-side permission access: reading all permissions and the alert state, plus
 * notification members with the same signatures as those on IPermissionsModule.
 */
using System.Threading.Tasks;
using ZennoVex.Modules.Permissions.Models;

namespace ZennoVex.Modules.Permissions.Services
{
    public interface IDevicePermissionsService
    {
        Task<PermissionModel> GetPermissions();

        Task<SystemNotificationAlertState> GetSystemAlertState();

        void AddNotificationPermission(PermissionModel permission);

        Task<PermissionModel> GetNotificationPermission();

        Task<bool?> IsReceiveNotifications();

        void UpdateReceiveNotifications(bool allow);
    }
}
