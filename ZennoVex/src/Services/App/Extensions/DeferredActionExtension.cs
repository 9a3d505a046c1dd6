/*
 * Reflection helpers that let deferred actions and strategies be handled generically. State
 * objects are read from the action by property name. Matchers are created from attributes placed
 * on the strategy class. Callers get either a typed matcher or a map from action type to matcher,
 * without knowing the concrete classes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZennoVex.Extensions;
using ZennoVex.Services.App.Models;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Strategies;

namespace ZennoVex.Services.App.Extensions
{
    public static class DeferredActionExtension
    {
        public static T GetNewState<T>(this BaseDeferredAction action) where T : class, IEntity
        {
            // Reads a public property named NewState by reflection, so any action subclass that
            // declares one works; the result is null when the action is null, the property is
            // absent, or its value is not a T.
            return action?.GetType().GetProperty("NewState")?.GetValue(action) as T;
        }

        public static T GetOldState<T>(this BaseDeferredAction action) where T : class, IEntity
        {
            // Same reflective lookup for OldState, with null returned in the same cases.
            return action?.GetType().GetProperty("OldState")?.GetValue(action) as T;
        }

        public static Dictionary<DeferredActionType, IDeferredActionTypeMatcher<TState>> GetCurrentActionRelatesOnMapping<TState>(this IDeferredActionStrategy deferredActionStrategy)
            where TState : class
        {
            // Passing true also collects attributes inherited from base strategy classes.
            var relatesOnAttributes = deferredActionStrategy.GetType().GetCustomAttributes(typeof(RelatesOnAttribute), true);

            var result = new Dictionary<DeferredActionType, IDeferredActionTypeMatcher<TState>>();

            foreach (RelatesOnAttribute relatesOnAttribute in relatesOnAttributes)
            {
                // Each matcher type needs a public parameterless constructor; a type that does not
                // implement the matcher interface for TState is skipped rather than failing.
                var matcher = Activator.CreateInstance(relatesOnAttribute.MatcherType) as IDeferredActionTypeMatcher<TState>;
                if (matcher != null)
                {
                    result.Put(relatesOnAttribute.Type, matcher);
                }
            }

            return result;
        }

        public static IDeferredActionTypeMatcher<TState> GetMatcher<TState>(this IDeferredActionStrategy deferredActionStrategy)
            where TState : class
        {
            // Only the first MatcherAttribute found is used; null comes back when there is none or
            // when its type does not fit TState.
            var matcherAttribute = deferredActionStrategy.GetType().GetCustomAttributes(typeof(MatcherAttribute), true).FirstOrDefault() as MatcherAttribute;
            if (matcherAttribute != null)
            {
                return Activator.CreateInstance(matcherAttribute.MatcherType) as IDeferredActionTypeMatcher<TState>;
            }

            return null;
        }
    }
}
