using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace ZennoVex.Extensions
{
    /// <summary>
    /// Copies of view models and states: property by property onto an existing instance, a shallow
    /// clone, or a deep clone through JSON.
    /// </summary>
    public static class ObjectExtension
    {
        public static void CopyPropertiesFrom<T>(this T self, T parent, bool ignoreCollections = false, bool ignoreNulls = false, params string[] fields)
        {
            self.CopyPropertiesFrom(parent, ignoreCollections, ignoreNulls, false, fields);
        }

        /// <summary>
        /// Copies every public readable and writable property of the source onto this object. With
        /// fields given, only those are copied, or with except all but those; ignoreNulls keeps the
        /// current value where the source has null, and ignoreCollections leaves lists as they are.
        /// </summary>
        public static void CopyPropertiesFrom<T>(this T self, T parent, bool ignoreCollections, bool ignoreNulls, bool except, params string[] fields)
        {
            if (self == null || parent == null)
            {
                return;
            }

            foreach (var property in CopiedProperties(self, parent, except, fields))
            {
                if (ignoreCollections && property.PropertyType != typeof(string) && typeof(IEnumerable).IsAssignableFrom(property.PropertyType))
                {
                    continue;
                }

                var value = property.GetValue(parent);
                if (ignoreNulls && value == null)
                {
                    continue;
                }

                property.SetValue(self, value);
            }
        }

        /// <summary>
        /// Like CopyPropertiesFrom: with ignore the fields given are left out, without it only they
        /// are copied; without overrideObject a property is copied only where this object holds
        /// none yet (null or empty text).
        /// </summary>
        public static void CopyPropertiesFromWithIgnore<T>(this T self, T parent, bool overrideObject, bool ignore, params string[] fields)
        {
            if (self == null || parent == null)
            {
                return;
            }

            foreach (var property in CopiedProperties(self, parent, ignore, fields))
            {
                if (!overrideObject)
                {
                    var current = property.GetValue(self);
                    if (current != null && !(current is string text && text.Length == 0))
                    {
                        continue;
                    }
                }

                property.SetValue(self, property.GetValue(parent));
            }
        }

        /// <summary>
        /// The public settable properties of the source that this object has too; with fields
        /// given, only those, or with except all but those.
        /// </summary>
        private static IEnumerable<PropertyInfo> CopiedProperties<T>(T self, T parent, bool except, string[] fields)
        {
            return parent.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && p.GetSetMethod() != null)
                .Where(p => p.DeclaringType != null && p.DeclaringType.IsAssignableFrom(self.GetType()))
                .Where(p => fields == null || fields.Length == 0 || fields.Contains(p.Name) != except);
        }

        /// <summary>
        /// A shallow copy: a new instance holding the same property and field values.
        /// </summary>
        public static T Copy<T>(this T self) where T : class
        {
            if (self == null)
            {
                return null;
            }

            var clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
            return (T)clone.Invoke(self, null);
        }

        /// <summary>
        /// A deep copy made by serializing to JSON and reading it back as the same type.
        /// </summary>
        public static T DeepCopy<T>(this T self) where T : class
        {
            if (self == null)
            {
                return null;
            }

            var json = JsonConvert.SerializeObject(self, DeepCopySettings);
            return (T)JsonConvert.DeserializeObject(json, self.GetType(), DeepCopySettings);
        }

        /// <summary>
        /// Only properties that can be set back are copied, and loops back to an owner are cut.
        /// </summary>
        private static readonly JsonSerializerSettings DeepCopySettings = new JsonSerializerSettings
        {
            ContractResolver = new WritablePropertiesResolver(),
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore
        };

        private class WritablePropertiesResolver : DefaultContractResolver
        {
            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                return base.CreateProperties(type, memberSerialization).Where(p => p.Writable).ToList();
            }
        }
    }
}
