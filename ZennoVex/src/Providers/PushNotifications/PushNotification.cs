/*
 * Manages push-notification consent and registration against the account service. The token and
 * the notification primary location are kept in Application.Current.Properties under the public
 * key constants. TryToRegisterPushNotifications stores the primary location in instance fields,
 * then runs the platform consent flow in ShowReceiveNotificationAlert, which registers,
 * unregisters or opens system settings through PushNotificationRegister. Register sends a token to
 * the server, persists it and then calls TryToRegisterPrimaryLocationNotification, which reads
 * those same location fields. The fields therefore need to be set before a token is registered if
 * the location is to be included. Delete unregisters the stored token.
 */
using System.Threading.Tasks;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Modules.Permissions;
using ZennoVex.Providers.PushNotifications.PushNotificationRegistration;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.UserProfile;
using ZennoVex.Services.App.Services.Account;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.Services.Utilities.Permissions;
using Xamarin.Forms;

namespace ZennoVex.Providers.PushNotifications
{
    public class PushNotification : IPushNotification
    {
        public const string NOTIFICATION_TOKEN = "notification_token";
        public const string IS_NOTIFICATION_PRIMARY_LOCATION = "is_notification_primary_location";
        public const string NOTIFICATION_PRIMARY_LOCATION_ID = "notification_p_location_id";
        public const string NOTIFICATION_PRIMARY_LOCATION_NAME = "notification_p_location_name";
        private const string NotificationAlertShownKey = "NotificationAlertShownKey";
        /// <summary>
        /// Services are looked up through Splat on every access rather than captured once, so each
        /// call uses whatever is registered at that moment.
        /// </summary>
        private IPermissionService PermissionService => Splat.Locator.Current.GetService<IPermissionService>();
        private IAccountService AccountService => Splat.Locator.Current.GetService<IAccountService>();

        /// <summary>
        /// Set while Register is awaiting the server; a Register call made in that window returns
        /// false without contacting the server.
        /// </summary>
        private bool IsBusy;
        private readonly IPermissionsModule _permissionsModule;
        private string PrimaryLocationId = "";
        private string PrimaryLocationName = "";

        public PushNotification()
        {
            _permissionsModule = new PermissionsModule();
        }

        /// <summary>
        /// Register the device push notification token
        /// </summary>
        ///<param name="token">notification token</param>
        /// <returns>is successfull or not</returns>
        public async Task<bool> Register(string token)
        {
            try
            {
                if (IsBusy)
                {
                    return false;
                }

                IsBusy = true;
                // Only a true answer stores the token and links the primary location; any other
                // answer persists nothing. The method still returns true in that case, so true
                // only means the request finished without throwing.
                var result = await AccountService.PushNotificationRegistration(token);

                if (result == true)
                {
                    Application.Current.Properties[NOTIFICATION_TOKEN] = token;
                    // Properties are saved before the primary-location call, so the token stays
                    // persisted even if that call throws and the catch returns false.
                    await Application.Current.SavePropertiesAsync();
                    await TryToRegisterPrimaryLocationNotification(token);
                }
                return true;
            }
            catch
            {
                // Any exception, including one from the primary-location step, is swallowed here
                // without tracking and reported only as false.
                return false;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Unregister the device from using push notifications
        /// </summary>
        /// <returns>True if notification token is null or user device is not registered, else False</returns>
        public async Task<bool> Delete()
        {
            try
            {
                // A missing key and a stored empty string are treated the same: nothing is sent
                // and false is returned.
                var token = string.Empty;

                if (Application.Current.Properties.ContainsKey(NOTIFICATION_TOKEN))
                {
                    token = (string)Application.Current.Properties[NOTIFICATION_TOKEN];
                }

                if (string.IsNullOrEmpty(token))
                {
                    return false;
                }

                // The stored token stays in Properties after unregistering; true only means the
                // server call did not throw.
                await AccountService.PushNotificationUnregistration(token);
                return true;
            }
            catch (System.Exception ex)
            {
                ex.TrackError();
                return false;
            }
        }

        /// <summary>
        /// Try to register the notification for primary Location if it doesn't exist
        /// Will keep the logic for get notification data if it's primary or not, and if not will update the token with the actual primary Location
        /// </summary>
        /// <param name="primaryLocation"> Primary Location Object</param>
        /// <returns></returns>
        public async Task TryToRegisterPushNotifications(Location primaryLocation)
        {
            try
            {
                // The null-conditional with a fallback stores a null location, or a null Id or
                // Name, as an empty string.
                PrimaryLocationId = primaryLocation?.Id ?? "";
                PrimaryLocationName = primaryLocation?.Name ?? "";
                await ShowReceiveNotificationAlert();
            }
            catch (System.Exception ex)
            {
                ex.TrackError();
            }
        }

        /// <summary>
        /// Try to update the native client token notification for the primary Location if it's a notification token and if the received notification is switched off
        /// </summary>
        /// <param name="token"> token from OS </param>
        /// <returns></returns>
        public async Task TryToRegisterPrimaryLocationNotification(string token)
        {
            // Exceptions are not caught here; when called from Register, they end in its catch and
            // make it return false. A null response leaves every stored location property
            // untouched.
            var primaryLocationData = await AccountService.PushNotificationAddPrimaryLocation(token, PrimaryLocationId);

            if (primaryLocationData == null)
            {
                return;
            }

            // When OtherLocation is set, the stored location id and name change only if the
            // permission check passes, the user confirms and the change request succeeds. A failed
            // change request returns early without setting the flag below.
            if (primaryLocationData.OtherLocation)
            {
                if (PermissionService.HasPermissionForPrimaryLocationNotification())
                {
                    var AskIfStartUsingNewLocation = await Acr.UserDialogs.UserDialogs.Instance.ConfirmAsync(AppStrings.DeviceDoNotMatchPrimaryLocation, AppStrings.ChangeLocationQuestion, AppStrings.Yes, AppStrings.No);

                    if (AskIfStartUsingNewLocation)
                    {
                        var changePrimaryLocation = await AccountService.PushNotificationChangePrimaryLocation(token, PrimaryLocationId);

                        if (!changePrimaryLocation)
                        {
                            return;
                        }
                        Application.Current.Properties[NOTIFICATION_PRIMARY_LOCATION_ID] = PrimaryLocationId;
                        Application.Current.Properties[NOTIFICATION_PRIMARY_LOCATION_NAME] = PrimaryLocationName;
                    }
                }
            }
            else
            {
                Application.Current.Properties[NOTIFICATION_PRIMARY_LOCATION_ID] = PrimaryLocationId;
                Application.Current.Properties[NOTIFICATION_PRIMARY_LOCATION_NAME] = PrimaryLocationName;
            }

            // This is reached in the plain case, after a successful change, after a declined
            // dialog and when the permission is missing. The flag can therefore be true while the
            // stored id and name still hold an earlier location.
            Application.Current.Properties[IS_NOTIFICATION_PRIMARY_LOCATION] = true;
            await Application.Current.SavePropertiesAsync();
        }

        public async Task ShowReceiveNotificationAlert()
        {
            // Only Android and iOS are handled; on any other platform the method finishes without
            // registering or unregistering.
            var pushNotifications = new PushNotificationRegister();
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                {
                    // A null result means no choice is stored yet, which triggers the in-app
                    // dialog; a stored true or false skips the dialog.
                    var notificationsEnabled = await _permissionsModule.IsReceiveNotifications();

                    if (notificationsEnabled == null)
                    {
                        var answer = await Acr.UserDialogs.UserDialogs.Instance.ConfirmAsync(AppStrings.AllowNotificationsTip, AppStrings.AllowNotifications, AppStrings.Allow, AppStrings.NotAllow);
                        notificationsEnabled = answer;

                        // save state to avoid asking this alert again
                        await Application.Current.SavePropertiesAsync();

                        // update push notification option
                        _permissionsModule.UpdateReceiveNotifications(answer);
                    }

                    // At this point the value is non-null on both paths, so the cast does not
                    // throw. True registers the token and false unregisters it.
                    _permissionsModule.UpdateReceiveNotifications((bool)notificationsEnabled);
                    if ((bool)notificationsEnabled)
                    {
                        pushNotifications.ExtractTokenAndRegister();
                    }
                    else
                    {
                        pushNotifications.Unregister();
                    }
                    break;
                }

                case Device.iOS:
                {
                    var user = Splat.Locator.Current.GetService<IUserProfileService>().Profile;
                    var state = await _permissionsModule.GetSystemNotificationAlertState();
                    // Shown means the system prompt has already been shown; in any other
                    // state the permission is stored as not receiving and registration still goes
                    // ahead, leaving the decision to the system prompt.
                    if (state == Modules.Permissions.Services.SystemNotificationAlertState.Shown)
                    {
                        // Registration is requested before any check below. In the Shown state it
                        // therefore runs even when the later decision is to unregister or open
                        // settings, and it may run a second time.
                        pushNotifications.ExtractTokenAndRegister();

                        // enabledByUser comes from the registered platform provider, while
                        // notificationPermission below is the app's stored choice; the branches
                        // that follow combine the two.
                        bool enabledByUser = pushNotifications.IsPushNotificationEnabled();

                        var notificationPermission = await _permissionsModule.GetNotificationPermission();
                        if (notificationPermission == null)
                        {
                            bool notificationAnswer = await Acr.UserDialogs.UserDialogs.Instance.ConfirmAsync(AppStrings.AllowNotificationsTip, AppStrings.AllowNotifications, AppStrings.Allow, AppStrings.NotAllow);

                            // The dialog answer is recorded for the current user's id. A yes while
                            // the provider reports notifications disabled opens the settings
                            // instead of registering.
                            notificationPermission = new Modules.Permissions.Models.PermissionModel
                            {
                                UserId = user.Id.ToLong(),
                                IsReceiveNotifications = notificationAnswer,
                                ShowNotificationAlertAtFirstLaunch = true
                            };

                            _permissionsModule.AddNotificationPermission(notificationPermission);
                            if (notificationAnswer is false)
                            {
                                pushNotifications.Unregister();
                            }
                            else
                            {
                                if (enabledByUser)
                                {
                                    pushNotifications.ExtractTokenAndRegister();
                                }
                                else
                                {
                                    pushNotifications.OpenNotificationSettings();
                                }
                            }
                        }
                        else
                        {
                            // A stored yes with the provider enabled registers; a stored yes with
                            // the provider disabled opens settings; a stored no unregisters
                            // regardless of the provider.
                            if (notificationPermission.IsReceiveNotifications && enabledByUser)
                            {
                                pushNotifications.ExtractTokenAndRegister();
                            }
                            else if (notificationPermission.IsReceiveNotifications && !enabledByUser)
                            {
                                pushNotifications.OpenNotificationSettings();
                            }
                            else
                            {
                                pushNotifications.Unregister();
                            }
                        }
                    }
                    else
                    {
                        // This record sets the same first-launch flag as the dialog path, but with
                        // IsReceiveNotifications false.
                        var notificationPermission = new Modules.Permissions.Models.PermissionModel
                        {
                            UserId = user.Id.ToLong(),
                            IsReceiveNotifications = false,
                            ShowNotificationAlertAtFirstLaunch = true
                        };

                        _permissionsModule.AddNotificationPermission(notificationPermission);
                        pushNotifications.ExtractTokenAndRegister();
                    }
                    break;
                }
            }
        }
    }
}
