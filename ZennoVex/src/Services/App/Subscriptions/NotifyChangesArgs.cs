/*
 * Carries a single data value of type T for change notifications.
 */
namespace ZennoVex.Services.App.Subscriptions
{
    public class NotifyChangesArgs<T> : INotifyChangesArgs<T>
    {
        public T Data { get; set; }
    }
}
