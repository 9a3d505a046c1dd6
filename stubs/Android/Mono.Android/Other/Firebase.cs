// Stand-in for Xamarin.Firebase.Messaging and Xamarin.Firebase.Iid: no Google services on the stand-in, so there is
// no push token; a message can be handed to a service as Firebase would.
using System.Collections.Generic;
using Android.App;

namespace Firebase.Messaging
{
    public class RemoteMessage : Java.Lang.Object
    {
        public RemoteMessage(IDictionary<string, string> data)
        {
            Data = data;
        }

        public IDictionary<string, string> Data { get; }
    }

    public class FirebaseMessagingService : Service
    {
        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }

        public virtual void OnNewToken(string token)
        {
        }
    }
}

namespace Firebase.Iid
{
    public class FirebaseInstanceId : Java.Lang.Object
    {
        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();

        /// <summary>Null: the stand-in is registered with no push service.</summary>
        public string Token { get; set; }
    }
}
