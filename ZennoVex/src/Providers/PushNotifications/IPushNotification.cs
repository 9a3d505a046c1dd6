/*
 * Declares registering with a token, deleting, and trying registration for a primary Location. The
 * first two report the outcome as bool.
 */
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Providers.PushNotifications
{
    public interface IPushNotification
    {
        Task<bool> Register(string token);

        Task<bool> Delete();

        Task TryToRegisterPushNotifications(Location primaryLocation);
    }
}
