/*
 * Subscription bookkeeping for data change listeners attached to synchronization services.
 */
using ZennoVex.Services.App.Services;

namespace ZennoVex.Services.App.Subscriptions
{

    public class DataChangesSubscriptionHelper : SubscribtionsHelper<ISynchronizationService, IDataChangeListener>
    {
    }
}
