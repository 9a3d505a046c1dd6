/*
 * Class-level attribute that carries a matcher type. The constructor stores the given Type as it
 * is.
 */
using System;

namespace ZennoVex.Services.App.Strategies
{
    [AttributeUsage(AttributeTargets.Class)]
    public class MatcherAttribute : Attribute
    {
        public Type MatcherType { get; set; }

        public MatcherAttribute(Type matcherTypeType)
        {
            MatcherType = matcherTypeType;
        }
    }
}
