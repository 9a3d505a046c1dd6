/*
 * Forwards each call to the IPushNotificationRegister that Splat's locator returns at the time of
 * the call, so the platform implementation does the actual work.
 */
using Splat;

namespace ZennoVex.Providers.PushNotifications.PushNotificationRegistration
{
    public class PushNotificationRegister : IPushNotificationRegister
    {
        public void ExtractTokenAndRegister()
        {
            var pushNotificationProvider = Splat.Locator.Current.GetService<IPushNotificationRegister>();
            pushNotificationProvider?.ExtractTokenAndRegister();
        }

        public void Unregister()
        {
            var pushNotificationProvider = Splat.Locator.Current.GetService<IPushNotificationRegister>();
            // ExtractTokenAndRegister does nothing when no implementation is registered. This
            // method and the two below dereference the result directly and throw
            // NullReferenceException when there is none.
            pushNotificationProvider.Unregister();
        }

        public bool IsPushNotificationEnabled()
        {
            var pushNotificationProvider = Splat.Locator.Current.GetService<IPushNotificationRegister>();
            return pushNotificationProvider.IsPushNotificationEnabled();
        }

        public void OpenNotificationSettings()
        {
            var pushNotificationProvider = Splat.Locator.Current.GetService<IPushNotificationRegister>();
            pushNotificationProvider.OpenNotificationSettings();
        }
    }
}
