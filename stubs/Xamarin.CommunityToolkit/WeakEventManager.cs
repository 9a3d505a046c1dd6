// Stand-in for Xamarin.CommunityToolkit's WeakEventManager: event handlers held weakly by target, raised by event name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Xamarin.CommunityToolkit.Helpers
{
    public class WeakEventManager
    {
        private readonly Dictionary<string, List<(WeakReference Target, MethodInfo Method)>> _handlers = new Dictionary<string, List<(WeakReference, MethodInfo)>>();

        /// <summary>
        /// This stub does not check for a null handler or a blank event name. A null handler fails
        /// when its Target is read, and a blank name is stored like any other, whereas the
        /// toolkit's manager throws ArgumentNullException for both.
        /// </summary>
        public void AddEventHandler(EventHandler handler, [CallerMemberName] string eventName = "")
        {
            lock (_handlers)
            {
                if (!_handlers.TryGetValue(eventName, out var list))
                {
                    list = new List<(WeakReference, MethodInfo)>();
                    _handlers[eventName] = list;
                }

                list.Add((handler.Target == null ? null : new WeakReference(handler.Target), handler.GetMethodInfo()));
            }
        }

        public void RemoveEventHandler(EventHandler handler, [CallerMemberName] string eventName = "")
        {
            lock (_handlers)
            {
                if (_handlers.TryGetValue(eventName, out var list))
                {
                    var index = list.FindIndex(x => x.Method == handler.GetMethodInfo() && (x.Target?.Target ?? null) == handler.Target);
                    if (index >= 0)
                    {
                        list.RemoveAt(index);
                    }
                }
            }
        }

        public void HandleEvent(object sender, object eventArgs, string eventName)
        {
            List<(WeakReference Target, MethodInfo Method)> toRaise;
            lock (_handlers)
            {
                if (!_handlers.TryGetValue(eventName, out var list))
                {
                    return;
                }

                list.RemoveAll(x => x.Target != null && !x.Target.IsAlive);
                toRaise = list.ToList();
            }

            foreach (var (target, method) in toRaise)
            {
                var instance = target?.Target;
                if (target != null && instance == null)
                {
                    continue;
                }

                method.Invoke(instance, new[] { sender, eventArgs });
            }
        }
    }
}
