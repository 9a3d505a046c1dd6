/*
 * Holds a read-only map from GUID strings to numeric ids. It can be built from one pair, from a
 * caller's dictionary, or from nothing for the shared Empty instance.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ZennoVex.Services.Api.Networking
{
    public class GuidToIdRegistry
    {
        public static GuidToIdRegistry Empty { get; } = new GuidToIdRegistry();

        public GuidToIdRegistry(string guid, long id) : this(new Dictionary<string, long>
        {
            {guid, id}
        })
        {
        }

        public GuidToIdRegistry(Dictionary<string, long> registry)
        {
            // ReadOnlyDictionary wraps the passed dictionary instead of copying it, so later edits
            // the caller makes to that dictionary still show here.
            Registry = new ReadOnlyDictionary<string, long>(registry);
        }

        private GuidToIdRegistry() :
            this(new Dictionary<string, long>())
        {
        }

        public ReadOnlyDictionary<string, long> Registry { get; private set; }
    }
}
