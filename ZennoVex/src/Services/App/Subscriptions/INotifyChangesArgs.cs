/*
 * Wraps notification data; the out modifier makes T covariant.
 */
namespace ZennoVex.Services.App.Subscriptions
{
    public interface INotifyChangesArgs<out T>
    {
        T Data { get; }
    }
}
