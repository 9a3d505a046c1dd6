/*
 * Stores permission settings in key-value stores resolved through Splat. The per-user store keeps
 * the saved permissions, the system alert state, a list of notification permissions and the
 * receive-notifications flag. The app-wide store keeps the last receive choice so it can still be
 * read when the user data store is not available. Saving a notification permission or the receive
 * flag also marks the system alert state as Shown.
 */
using System;
using Splat;
using ZennoVex.Services.App.Services.Settings;
using ZennoVex.Modules.Permissions.Models;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.Extensions;
using ZennoVex.Services.Data.Core;

namespace ZennoVex.Modules.Permissions.Services
{
    public class DevicePermissionsService : IDevicePermissionsService
    {
        #region Property

        /// <summary>
        /// These two stores are resolved again on every access, while the profile service below is
        /// resolved once, when the instance is created.
        /// </summary>
        private IUserKeyValueService UserKeyValueService => Locator.Current.GetService<IUserKeyValueService>();
        private IAppKeyValueService AppKeyValueService => Locator.Current.GetService<IAppKeyValueService>();
        private IUserProfileService _userProfileService = Locator.Current.GetService<IUserProfileService>();

        #endregion

        #region Methods

        public async Task<PermissionModel> GetPermissions()
        {
            // When nothing is stored under this key, a new model with every flag set to true is
            // returned.
            return await UserKeyValueService.Get<PermissionModel>("access_permissions") ?? new PermissionModel();
        }

        public async Task<SystemNotificationAlertState> GetSystemAlertState()
        {
            SystemNotificationAlertState systemAlertState = SystemNotificationAlertState.None;

            var state = await UserKeyValueService.Get<string>("system_notification_alert_state");
            if (!string.IsNullOrEmpty(state))
            {
                // Enum.Parse throws if the stored text is not a member name, and nothing here
                // catches it. The value is normally the name "Shown", written by
                // UpdateSystemAlertState.
                systemAlertState = (SystemNotificationAlertState)Enum.Parse(typeof(SystemNotificationAlertState), state);
            }

            return systemAlertState;
        }

        /// <summary>
        /// As async void, callers cannot await this write or observe its failure.
        /// </summary>
        public async void UpdateSystemAlertState()
        {
            await UserKeyValueService.Insert<string>("system_notification_alert_state", SystemNotificationAlertState.Shown.ToString()); 
        }

        /// <summary>
        /// Replaces any earlier entry for the same user, so each user keeps one entry.
        /// </summary>
        public async void AddNotificationPermission(PermissionModel permission)
        {
            var permissions = await UserKeyValueService.Get<List<PermissionModel>>("notification_permissiosns");
            if (permissions == null)
            {
                permissions = new List<PermissionModel>();
            }
            // Equals boxes both long ids and compares them by value, so an entry with the same
            // UserId is removed before the new one is added.
            permissions.RemoveAll(p => Equals(p.UserId, permission.UserId));
            permissions.Add(permission);
            await UserKeyValueService.Insert<List<PermissionModel>>("notification_permissiosns", permissions);
            UpdateSystemAlertState();
        }

        public async Task<PermissionModel> GetNotificationPermission()
        {
            var permissions = await UserKeyValueService.Get<List<PermissionModel>>("notification_permissiosns");
            if (permissions != null)
            {
                var user = _userProfileService.Profile;
                // Matches by text: a UserId of 42 matches a profile Id of "42". If no entry
                // matches, or no list was ever stored, the method returns null.
                return permissions.FirstOrDefault(p => p.UserId.ToString() == user.Id);
            }
            return null;
        }

        public async Task<bool?> IsReceiveNotifications()
        {
            try
            {
                // Reads the per-user flag when the user data store is open and the app-wide last
                // choice otherwise. Either can be null if it was never set, and an exception gives
                // false.
                if (RealmHelper.Instance.IsUserDataRealmAvailable)
                    return await UserKeyValueService.Get<bool?>("is_receive_notifications");

                return await AppKeyValueService.Get<bool?>("last_used_receive_notification");
            }
            catch(Exception ex)
            {
                ex.TrackError();
                return false;
            }
        }
        public async void UpdateReceiveNotifications(bool allow)
        {
            await UserKeyValueService.Insert<bool>("is_receive_notifications", allow);
            // Writing the app-wide copy as well lets IsReceiveNotifications return this choice
            // when the user store is not available.
            await AppKeyValueService.Insert<bool>("last_used_receive_notification", allow);
            UpdateSystemAlertState();
        }
        #endregion
    }
}
