/*
 * Records which handlers each subscriber attached to which sender, so they can later be detached
 * or reattached as a group. Every method works under one lock. Monitor locks are re-entrant, so
 * the group methods can call the single-item methods while holding it. Subscribe attaches the
 * handler to the service first and then records it. Unsubscribe detaches it and, unless told not
 * to, prunes entries that become empty.
 */
using ZennoVex.Extensions;
using System.Collections.Generic;

namespace ZennoVex.Services.App.Subscriptions
{
    public class SubscribtionsHelper<TSender, THandler> where TSender : ISender<THandler>
    {
        /// <summary>
        /// Maps subscriber to sender to handler list. The same handler appears more than once in a
        /// list if it is subscribed repeatedly.
        /// </summary>
        protected readonly Dictionary<object, Dictionary<TSender, List<THandler>>> _subscriptions =
            new Dictionary<object, Dictionary<TSender, List<THandler>>>();

        protected readonly object _syncLock = new object();


        public virtual void Subscribe(object subscriber, TSender service, THandler handler)
        {
            lock (_syncLock)
            {
                service.Subscribe(handler);
                var servicesPerSubscriber = _subscriptions.GetValueOrDefault(subscriber);
                if (servicesPerSubscriber == null)
                {
                    servicesPerSubscriber = new Dictionary<TSender, List<THandler>>() { { service, new List<THandler> { handler } } };
                    _subscriptions.Put(subscriber, servicesPerSubscriber);
                }
                else
                {
                    var handlersPerService = servicesPerSubscriber.GetValueOrDefault(service);
                    if (handlersPerService == null)
                    {
                        servicesPerSubscriber.Put(service, new List<THandler> { handler });
                    }
                    else
                    {
                        handlersPerService.Add(handler);
                    }
                }
            }
        }

        public void UnsubscribeAll(object subscriber)
        {
            lock (_syncLock)
            {
                var dict = _subscriptions.GetValueOrDefault(subscriber);
                if (dict != null)
                {
                    foreach (var kv in dict)
                    {
                        foreach (var handler in kv.Value)
                        {
                            // Passes false so the dictionaries being enumerated are not modified,
                            // which would make the foreach throw. The whole subscriber entry is
                            // dropped afterwards instead.
                            Unsubscribe(subscriber, kv.Key, handler,false);
                        }
                    }
                }
                _subscriptions.Remove(subscriber);
            }

        }


        /// <summary>
        /// Holds the lock for the whole enumeration so concurrent changes cannot break it; the
        /// lock is re-entrant for each re-attach.
        /// </summary>
        public void ResubscribeAll(object subscriber)
        {
            lock (_syncLock)
            {
                var dict = _subscriptions.GetValueOrDefault(subscriber);
                if (dict != null)
                {
                    foreach (var kv in dict)
                    {
                        foreach (var handler in kv.Value)
                        {
                            Resubscribe(kv.Key, handler);
                        }
                    }
                }
            }
        }


        public virtual void Resubscribe(TSender service, THandler handler)
        {
            lock (_syncLock)
            {
                // Detaches and reattaches on the service only; the recorded subscriptions stay as
                // they are.
                service.Unsubscribe(handler);
                service.Subscribe(handler);
            }

        }

        public virtual void Unsubscribe(object subscriber, TSender service, THandler handler, bool cleanSubscriptions = true)
        {
            lock (_syncLock)
            {
                service.Unsubscribe(handler);

                if (cleanSubscriptions)
                {
                    var servicesPerSubscriber = _subscriptions.GetValueOrDefault(subscriber);
                    var handlersPerService = servicesPerSubscriber?.GetValueOrDefault(service);

                    // List.Remove drops only the first matching handler, so a handler subscribed
                    // twice stays recorded after one call.
                    handlersPerService?.Remove(handler);

                    // Prunes bottom up: an emptied handler list removes its service entry, and an
                    // emptied service map removes the subscriber.
                    if (handlersPerService == null || handlersPerService.Count == 0)
                    {
                        servicesPerSubscriber?.Remove(service);
                        if (servicesPerSubscriber == null || servicesPerSubscriber.Count == 0)
                        {
                            _subscriptions.Remove(subscriber);
                        }
                    }
                }
            }
        }

        public SubscribtionsHelper()
        {

        }
    }

}
