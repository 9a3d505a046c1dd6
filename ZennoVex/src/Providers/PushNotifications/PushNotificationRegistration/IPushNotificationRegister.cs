/*
 * Declares token registration, unregistering, an enabled check and opening notification settings,
 * and all four calls are synchronous.
 */
namespace ZennoVex.Providers.PushNotifications.PushNotificationRegistration
{
    public interface IPushNotificationRegister
    {
        void ExtractTokenAndRegister();

        void Unregister();

        bool IsPushNotificationEnabled();

        void OpenNotificationSettings();
    }
}
