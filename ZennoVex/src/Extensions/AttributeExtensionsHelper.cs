/*
 * Reads custom attributes by reflection from an object's runtime type, from a Type, from a member,
 * or from the field behind an enum value.
 */
using System;
using System.Reflection;

namespace ZennoVex.Extensions
{
    public static class AttributeExtensionsHelper
    {
        /// <summary>
        /// Looks at the runtime type of input, not TInput, and includes inherited attributes;
        /// returns null when there is none.
        /// </summary>
        public static TAttribute GetClassAttr<TAttribute, TInput>(this TInput input)
        where TAttribute : Attribute
        where TInput : class

        {
            return input.GetType()
                        .GetCustomAttribute<TAttribute>(true);
        }

        public static TAttribute GetClassAttr<TAttribute>(this Type input)
        where TAttribute : Attribute

        {
            return input.GetCustomAttribute<TAttribute>(true);
        }

        public static T GetAttr<T>(this MemberInfo p)
        where T : Attribute
        {
            return (T)Attribute.GetCustomAttribute(p, typeof(T));
        }

        public static T GetAttr<T>(this Enum p)
        where T : Attribute
        {
            if (p == null)
            {
                return null;
            }
            else
            {
                return GetAttr<T>(ForValue(p));
            }
        }

        /// <summary>
        /// Finds the enum's field whose name matches the value, so attributes written on that enum
        /// member can be read.
        /// </summary>
        public static MemberInfo ForValue(this Enum p)
        {
            return p.GetType()
                    .GetField(Enum.GetName(p.GetType(), p));
        }
    }
}
