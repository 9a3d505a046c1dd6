/*
 * Repeatable class attribute that pairs a deferred action type with a matcher type, so one class
 * can declare several relations. Both values are stored exactly as given.
 */
using System;
using ZennoVex.Services.App.Models.DeferredActions;

namespace ZennoVex.Services.App.Strategies
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RelatesOnAttribute : Attribute
    {
        public DeferredActionType Type { get; set; }

        public Type MatcherType { get; set; }

        public RelatesOnAttribute(DeferredActionType type, Type matcherTypeType)
        {
            Type = type;
            MatcherType = matcherTypeType;
        }
    }
}
