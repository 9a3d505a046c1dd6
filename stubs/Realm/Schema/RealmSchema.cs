// Stand-in for the Realm package: the default schema list (kept, not enforced).
using System;
using System.Collections.Generic;

namespace Realms.Schema
{
    public static class RealmSchema
    {
        public static IList<Type> DefaultTypes { get; } = new List<Type>();

        public static void AddDefaultTypes(IEnumerable<Type> types)
        {
            lock (DefaultTypes)
            {
                foreach (var type in types)
                {
                    if (!DefaultTypes.Contains(type))
                    {
                        DefaultTypes.Add(type);
                    }
                }
            }
        }
    }
}
