/*
 * A list of T items, built on ObservableList<T>, that also carries a display name and a key; these
 * can only be set through the constructors, so the parameterless one leaves both null.
 */
using System.Collections.Generic;
using ZennoVex.Helpers;

namespace ZennoVex.Models.StoreVisits
{
    public class ItemGroup<T> : ObservableList<T>
    {
        public ItemGroup()
        {
        }

        public ItemGroup(string groupName, string groupKey)
        {
            this.GroupName = groupName;
            this.GroupKey = groupKey;
        }

        public ItemGroup(string groupName, string groupKey, IEnumerable<T> items)
            :base(items)
        {
            this.GroupName = groupName;
            this.GroupKey = groupKey;
        }

        public string GroupName { get; private set; }

        public string GroupKey { get; private set; }
    }
}
