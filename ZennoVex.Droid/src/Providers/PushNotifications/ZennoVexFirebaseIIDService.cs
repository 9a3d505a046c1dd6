/*
 * Declares an Android service subscribed to Firebase instance-id events. It adds no behavior of
 * its own to FirebaseMessagingService.
 */
using Android.App;
using Firebase.Iid;
using Firebase.Messaging;

namespace ZennoVex.Droid.Providers.PushNotifications
{
    [Service]
	[IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
	public class ZennoVexFirebaseIIDService : FirebaseMessagingService
	{
		public ZennoVexFirebaseIIDService()
		{
		}
	}
}
