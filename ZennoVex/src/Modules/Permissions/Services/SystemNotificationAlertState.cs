/*
 * Two alert states; None is the first member, so it is zero and the default.
 */
namespace ZennoVex.Modules.Permissions.Services
{
    public enum SystemNotificationAlertState
    {
        None,
        Shown,
    }
}
