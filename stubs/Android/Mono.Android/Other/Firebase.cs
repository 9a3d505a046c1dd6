// Stand-in for Xamarin.Firebase.Messaging and Xamarin.Firebase.Iid: the device has a push token of its own (kept in
// its data folder, as Firebase keeps an installation's token), and a message the device receives is handed to the
// app's messaging service as Firebase would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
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
        public const string MessagingEvent = "com.google.firebase.MESSAGING_EVENT";

        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }

        public virtual void OnNewToken(string token)
        {
        }

        /// <summary>A message reaches the phone: the app's service for the messaging event is created and receives it; false if the app has none.</summary>
        public static bool Deliver(RemoteMessage message)
        {
            var type = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => typeof(FirebaseMessagingService).IsAssignableFrom(t)
                    && t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(MessagingEvent)));
            if (type == null)
            {
                return false;
            }
            var service = (FirebaseMessagingService)Activator.CreateInstance(type);
            service.OnCreate();
            service.OnMessageReceived(message);
            return true;
        }
    }
}

namespace Firebase.Iid
{
    public class FirebaseInstanceId : Java.Lang.Object
    {
        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();

        /// <summary>The device's registration token: made on first use and kept in the device's folder.</summary>
        public string Token
        {
            get
            {
                var path = Path.Combine(Android.Content.Context.DataFolder, "firebase-token");
                if (!File.Exists(path))
                {
                    Directory.CreateDirectory(Android.Content.Context.DataFolder);
                    File.WriteAllText(path, Guid.NewGuid().ToString("N"));
                }
                return File.ReadAllText(path);
            }
        }
    }
}
