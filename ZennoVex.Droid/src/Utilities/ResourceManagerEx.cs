/*
 * Finds an Android resource id from a file title: "images/logo.png" becomes "logo", which is
 * looked up as a public field on the given resource type. If no field matches, the result is 0.
 */
using System;
using System.IO;
using System.Linq;

namespace ZennoVex.Droid.Utilities
{
    internal static class ResourceManagerEx
    {
        internal static int IdFromTitle(string title, Type type)
        {
            var file = Path.GetFileNameWithoutExtension(title);
            return GetId(type, file);
        }

        private static int GetId(Type type, string propertyName)
        {
            var field = type.GetFields().Select(p => p).FirstOrDefault(p => p.Name == propertyName);
            if (field != null)
            {
                return (int)field.GetValue(type);
            }

            return 0;
        }
    }
}
