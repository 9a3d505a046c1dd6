/*
 * Receives Firebase push messages and, when the user's notification permission check returns true,
 * shows them as a system notification. The first data value becomes the text. It is passed with a
 * null message, so the builder shows it as body text with no title.
 */
using System.Linq;
using Android.App;
using Firebase.Messaging;
using Log = Android.Util.Log;

namespace ZennoVex.Droid.Providers.PushNotifications.FCMClient
{
	[Service]
	[IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]

    public class ZennoVexFirbaseMessagingService : FirebaseMessagingService
	{
		const string TAG = "MyFirebaseMsgService";
		// Every notification posted here uses this id, so a new push replaces the one still shown.
		public static int DefaultNotificationId = 1231;

		public override async void OnMessageReceived(RemoteMessage message)
		{
            Log.Debug(nameof(MainApplication), nameof(OnMessageReceived));
            var permissionsModule = new ZennoVex.Modules.Permissions.PermissionsModule();
            var receiveNotification = await permissionsModule.IsReceiveNotifications();
            // A null permission result counts as not allowed.
            if (receiveNotification.GetValueOrDefault())
            {
                Log.Debug(nameof(MainApplication), "IsReceiveNotifications");
                var pendingIntent = NotificationsManager.CreateDefaultPendingIntent(this);
                var notification = NotificationsManager.BuildDefaultNotification(message.Data.Values.Any() ? message.Data.Values.First() : "", null, pendingIntent);
                var notificationManager = (NotificationManager)GetSystemService(NotificationService);
                notificationManager.Notify(DefaultNotificationId, notification);
            } 
           
        }
	}
}
