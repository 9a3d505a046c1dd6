// Stand-in for the Realm package: the list kept in a stored object; an object put in it is stored too.
using System.Collections;
using System.Collections.Generic;

namespace Realms
{
    internal interface IManagedList
    {
        void Manage(Realm realm, bool update);
    }

    public abstract class RealmCollectionBase<T> : IList<T>, IReadOnlyList<T>, IManagedList
    {
        private readonly List<T> _items = new List<T>();

        internal Realm Realm { get; set; }

        public int Count
        {
            get { lock (_items) { return _items.Count; } }
        }

        public bool IsReadOnly => false;

        public T this[int index]
        {
            get { lock (_items) { return _items[index]; } }
            set { Store(value); lock (_items) { _items[index] = value; } }
        }

        public void Add(T item)
        {
            Store(item);
            lock (_items)
            {
                _items.Add(item);
            }
        }

        public void Insert(int index, T item)
        {
            Store(item);
            lock (_items)
            {
                _items.Insert(index, item);
            }
        }

        public void Clear()
        {
            lock (_items) { _items.Clear(); }
        }

        public bool Contains(T item)
        {
            lock (_items) { return _items.Contains(item); }
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            lock (_items) { _items.CopyTo(array, arrayIndex); }
        }

        public int IndexOf(T item)
        {
            lock (_items) { return _items.IndexOf(item); }
        }

        public bool Remove(T item)
        {
            lock (_items) { return _items.Remove(item); }
        }

        public void RemoveAt(int index)
        {
            lock (_items) { _items.RemoveAt(index); }
        }

        public IEnumerator<T> GetEnumerator()
        {
            lock (_items) { return ((IEnumerable<T>)_items.ToArray()).GetEnumerator(); }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>Binds the list to the realm its owner is added to; the objects in it are stored too.</summary>
        void IManagedList.Manage(Realm realm, bool update)
        {
            Realm = realm;
            foreach (var item in this)
            {
                if (item is RealmObjectBase obj)
                {
                    realm.Add(obj, update);
                }
            }
        }

        /// <summary>
        /// Adds an unmanaged object to the realm even when no write transaction is open, where
        /// Realm throws for any change made outside a write.
        /// </summary>
        private void Store(T item)
        {
            if (item is RealmObjectBase obj && !obj.IsManaged && Realm != null)
            {
                Realm.Add(obj);
            }
        }
    }

    public class RealmList<T> : RealmCollectionBase<T>
    {
    }
}
