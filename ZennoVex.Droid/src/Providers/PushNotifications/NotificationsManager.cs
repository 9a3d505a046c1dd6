/*
 * Builds the app's notifications and the intent they open. BuildDefaultNotification attaches every
 * notification to CHANNEL_ID, so on Android 8.0 and later CreateChannel must have run first.
 * Tapping a notification starts the splash activity through the pending intent from
 * CreateDefaultPendingIntent.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using AndroidX.Core.App;
using Xamarin.Essentials;
using Log = Android.Util.Log;

namespace ZennoVex.Droid.Providers.PushNotifications
{
    public class NotificationsManager
    {
        public const string CHANNEL_ID = "DrameTec.ZennoVex.Droid.NOTIFICATIONS_CHANGEL";

        public static Notification BuildDefaultNotification(string title, string message, PendingIntent resultPendingIntent)
        {
            Log.Debug(nameof(MainApplication), nameof(BuildDefaultNotification));
            // The sound is a raw resource addressed by the app's package name and resource id in
            // an android.resource URI.
            var sound = Android.Net.Uri.Parse(string.Format("android.resource://{0}/{1}", AppInfo.PackageName, Resource.Raw.zennovex_notice));
            System.Console.WriteLine(string.Format("Push sound: {0}", sound));
            var builder = new NotificationCompat.Builder(Application.Context, CHANNEL_ID)
                .SetAutoCancel(true)
                .SetContentIntent(resultPendingIntent)
                .SetSmallIcon(Resource.Mipmap.ic_launcher)
                .SetLargeIcon(BitmapFactory.DecodeResource(Application.Context.Resources, Resource.Drawable.think))
                .SetPriority((int)NotificationPriority.High)
                .SetVisibility(NotificationCompat.VisibilityPublic)
                .SetSound(sound);

            // With no message, the single string fills both the content text and the expanded
            // text, and the title stays empty. Otherwise the title and message are shown
            // separately, and the message fills the expanded view.
            if (message == null)
            {
                builder.SetContentText(title)
                       .SetStyle(new NotificationCompat.BigTextStyle().BigText(title));
            }
            else
            {
                builder.SetContentTitle(title)
                    .SetContentText(message)
                    .SetStyle(new NotificationCompat.BigTextStyle().BigText(message));

            }

            return builder.Build();
        }

        public static PendingIntent CreateDefaultPendingIntent(Context context)
        {
            Intent intent = CreateDefaultIntent(context);
            // Request code 0 and UpdateCurrent make every call reuse one matching pending intent,
            // whose extras are refreshed rather than a new one being created.
            return PendingIntent.GetActivity(context, 0, intent, PendingIntentFlags.UpdateCurrent);
        }

        public static Intent CreateDefaultIntent(Context context)
        {
            // The MAIN action with the launcher category makes the intent behave like a launcher
            // tap on the splash activity.
            var intent = new Intent(context, typeof(SplashScreen));
            intent.SetAction(Intent.ActionMain);
            intent.AddCategory(Intent.CategoryLauncher);
            return intent;
        }

        public static void CreateChannel(Context context)
        {
            // Channels exist only from API 26. On older versions this method does nothing, and the
            // priority set on the builder takes effect instead.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                var notificationChannel = new NotificationChannel(
                CHANNEL_ID,
                context.Resources.GetString(Resource.String.app_name),
                NotificationImportance.High);

                var notificationManager = (NotificationManager)context.GetSystemService(Context.NotificationService);
                notificationManager.CreateNotificationChannel(notificationChannel);
            }
        }
    }
}
