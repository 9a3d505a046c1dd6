/*
 * Registers the device's Firebase token with the push service resolved from the Splat locator, and
 * unregisters it through the same service.
 */
using Firebase.Iid;
using Firebase.Messaging;
using Splat;
using ZennoVex.Providers.PushNotifications;
using ZennoVex.Providers.PushNotifications.PushNotificationRegistration;

namespace ZennoVex.Droid.Providers.PushNotifications
{
    public class PushNotificationProvider : IPushNotificationRegister
    {
        /// <summary>
        /// The service is resolved again on each access and may be null if none is registered.
        /// </summary>
        private IPushNotification PushNotification => Locator.Current.GetService<IPushNotification>();

        public async void ExtractTokenAndRegister()
        {
            string token = FirebaseInstanceId.Instance?.Token;

            // Registration is skipped while Firebase has no token yet or no push service is
            // registered.
            if (PushNotification !=null && token != null)
            {
               await PushNotification.Register(token);
            }

		
		}

        public bool IsPushNotificationEnabled()
        {
            return false;
        }

        public void OpenNotificationSettings()
        {
        }

        public void Unregister()
        {
            PushNotification.Delete();
        }
    }
}
