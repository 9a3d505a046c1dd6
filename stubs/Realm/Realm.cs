// Stand-in for the Realm package: an in-memory object store; instances opened on the same path share its data.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Realms.Exceptions;
using Realms.Weaving;

namespace Realms
{
    public class Realm : IDisposable
    {
        private static readonly Dictionary<string, Store> Stores = new Dictionary<string, Store>();
        private static readonly ConcurrentDictionary<Type, Model> Models = new ConcurrentDictionary<Type, Model>();
        private static readonly object NullKey = new object();

        private readonly Store _store;

        private Realm(RealmConfiguration config, Store store)
        {
            Config = config;
            _store = store;
        }

        public RealmConfiguration Config { get; }

        public bool IsClosed { get; private set; }

        /// <summary>
        /// Any thread may use the returned instance in this stub, while Realm throws when an
        /// instance is used on a thread other than the one that opened it.
        /// </summary>
        public static Realm GetInstance(RealmConfiguration config = null)
        {
            config = config ?? new RealmConfiguration();
            lock (Stores)
            {
                if (!Stores.TryGetValue(config.DatabasePath, out var store))
                {
                    store = new Store { SchemaVersion = config.SchemaVersion, EncryptionKey = config.EncryptionKey };
                    Stores[config.DatabasePath] = store;
                }
                else if (store.SchemaVersion != config.SchemaVersion || !SameKey(store.EncryptionKey, config.EncryptionKey))
                {
                    throw new RealmMismatchedConfigException($"The store {config.DatabasePath} is open with another schema version or encryption key.");
                }

                return new Realm(config, store);
            }
        }

        public static Task<Realm> GetInstanceAsync(RealmConfiguration config = null)
        {
            return Task.FromResult(GetInstance(config));
        }

        /// <summary>Drops the store of this path: its objects become invalid and the next open starts empty.</summary>
        public static void DeleteRealm(RealmConfiguration configuration)
        {
            lock (Stores)
            {
                if (Stores.TryGetValue(configuration.DatabasePath, out var store))
                {
                    Stores.Remove(configuration.DatabasePath);
                    lock (store)
                    {
                        foreach (var table in store.Tables.Values)
                        {
                            table.Clear();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the action directly, with no transaction: Realm runs it inside a write transaction
        /// and commits, and throws for any Add, Remove or property set made outside a write, which
        /// this stub allows anywhere.
        /// </summary>
        public void Write(Action action)
        {
            action();
        }

        public Task WriteAsync(Action<Realm> action)
        {
            action(this);
            return Task.CompletedTask;
        }

        /// <summary>Changes apply as they are made; Commit and Dispose end the transaction.</summary>
        public Transaction BeginWrite()
        {
            // The transaction returned does nothing, so disposing it without Commit keeps every
            // change, whereas Realm rolls back an uncommitted transaction on Dispose.
            return new Transaction();
        }

        public bool Refresh()
        {
            // Always reports true, whereas Realm's Refresh reports whether the instance moved to a
            // newer version.
            return true;
        }

        public Task<bool> RefreshAsync()
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Stores the object and makes it managed. With update, an object stored under the same
        /// primary key is replaced and shares its record with the new one.
        /// </summary>
        public T Add<T>(T obj, bool update = false) where T : RealmObjectBase
        {
            if (obj.IsManaged)
            {
                if (obj.Realm._store == _store)
                {
                    return obj;
                }

                throw new RealmException("The object is already managed by another realm.");
            }

            var model = ModelOf(obj.GetType());
            object key = null;
            if (model.PrimaryKey != null && !(model.Helper != null && obj is RealmObject ro && model.Helper.TryGetPrimaryKeyValue(ro, out key)))
            {
                key = model.PrimaryKey.GetValue(obj);
            }

            bool isNew;
            lock (_store)
            {
                var table = _store.TableOf(obj.GetType());
                Row row;
                if (model.PrimaryKey != null && table.ByKey.TryGetValue(key ?? NullKey, out var existing))
                {
                    if (!update)
                    {
                        throw new RealmDuplicatePrimaryKeyValueException($"A {obj.GetType().Name} with primary key {key} is already stored.");
                    }

                    row = existing.Row;
                    table.Items[table.Items.IndexOf(existing)] = obj;
                    isNew = false;
                }
                else
                {
                    row = new Row();
                    table.Items.Add(obj);
                    isNew = true;
                }

                if (model.PrimaryKey != null)
                {
                    row.Key = key ?? NullKey;
                    row.Values[model.PrimaryKey.Name] = key;
                    table.ByKey[row.Key] = obj;
                }

                obj.Manage(this, row);
            }

            foreach (var field in model.Lists)
            {
                ((IManagedList)field.GetValue(obj))?.Manage(this, update);
            }

            // A new record already holds the defaults, so the woven copy may skip them.
            model.Helper?.CopyToRealm(obj, update, isNew);
            return obj;
        }

        public IQueryable<T> All<T>() where T : RealmObjectBase
        {
            return new RealmQuery<T>(this);
        }

        public T Find<T>(string primaryKey) where T : RealmObjectBase
        {
            return FindByKey<T>(primaryKey);
        }

        public T Find<T>(long? primaryKey) where T : RealmObjectBase
        {
            return FindByKey<T>(primaryKey);
        }

        public void Remove(RealmObjectBase obj)
        {
            if (!obj.IsManaged || !obj.IsValid)
            {
                throw new RealmException("Only a stored, valid object can be removed.");
            }

            lock (_store)
            {
                var table = _store.TableOf(obj.GetType());
                table.Items.RemoveAll(o => o.Row == obj.Row);
                if (obj.Row.Key != null)
                {
                    table.ByKey.Remove(obj.Row.Key);
                }

                obj.Row.Removed = true;
            }
        }

        public void RemoveRange<T>(IQueryable<T> range) where T : RealmObjectBase
        {
            foreach (var obj in range.ToList())
            {
                Remove(obj);
            }
        }

        public void RemoveAll<T>() where T : RealmObjectBase
        {
            lock (_store)
            {
                _store.TableOf(typeof(T)).Clear();
            }
        }

        public void RemoveAll()
        {
            lock (_store)
            {
                foreach (var table in _store.Tables.Values)
                {
                    table.Clear();
                }
            }
        }

        public void Dispose()
        {
            // Only marks the instance closed, so later calls on it and its objects keep working
            // here, while Realm throws on use of a disposed instance.
            IsClosed = true;
        }

        internal List<T> Snapshot<T>()
        {
            lock (_store)
            {
                return _store.TableOf(typeof(T)).Items.Where(o => !o.Row.Removed).Cast<T>().ToList();
            }
        }

        internal void ChangeKey(RealmObjectBase obj, object oldKey, object newKey)
        {
            lock (_store)
            {
                var table = _store.TableOf(obj.GetType());
                if (table.ByKey.ContainsKey(newKey ?? NullKey))
                {
                    throw new RealmDuplicatePrimaryKeyValueException($"A {obj.GetType().Name} with primary key {newKey} is already stored.");
                }

                table.ByKey.Remove(oldKey ?? NullKey);
                obj.Row.Key = newKey ?? NullKey;
                table.ByKey[obj.Row.Key] = obj;
            }
        }

        private T FindByKey<T>(object key) where T : RealmObjectBase
        {
            lock (_store)
            {
                return _store.TableOf(typeof(T)).ByKey.TryGetValue(key ?? NullKey, out var obj) ? (T)obj : null;
            }
        }

        /// <summary>The backing fields of the getter-only IList&lt;T&gt; auto-properties of a plain model.</summary>
        internal static FieldInfo[] ListFieldsOf(Type type)
        {
            return ModelOf(type).Lists;
        }

        private static Model ModelOf(Type type)
        {
            return Models.GetOrAdd(type, t =>
            {
                var helperType = t.GetCustomAttribute<WovenAttribute>()?.HelperType;
                return new Model
                {
                    PrimaryKey = t.GetProperties().FirstOrDefault(p => p.IsDefined(typeof(PrimaryKeyAttribute), true)),
                    Helper = helperType == null ? null : (IRealmObjectHelper)Activator.CreateInstance(helperType, true),
                    Lists = t.GetProperties()
                        .Where(p => !p.CanWrite && p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(IList<>))
                        .Select(p => p.DeclaringType.GetField($"<{p.Name}>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic))
                        .Where(f => f != null)
                        .ToArray(),
                };
            });
        }

        private static bool SameKey(byte[] a, byte[] b)
        {
            return a == null ? b == null : b != null && a.SequenceEqual(b);
        }

        /// <summary>One stored record; every object managing it reads and writes these values.</summary>
        internal sealed class Row
        {
            public readonly Dictionary<string, object> Values = new Dictionary<string, object>();
            public object Key;
            public bool Removed;
        }

        private sealed class Model
        {
            public PropertyInfo PrimaryKey;
            public IRealmObjectHelper Helper;
            public FieldInfo[] Lists;
        }

        private sealed class Table
        {
            public readonly List<RealmObjectBase> Items = new List<RealmObjectBase>();
            public readonly Dictionary<object, RealmObjectBase> ByKey = new Dictionary<object, RealmObjectBase>();

            public void Clear()
            {
                foreach (var obj in Items)
                {
                    obj.Row.Removed = true;
                }

                Items.Clear();
                ByKey.Clear();
            }
        }

        private sealed class Store
        {
            public ulong SchemaVersion;
            public byte[] EncryptionKey;
            public readonly Dictionary<Type, Table> Tables = new Dictionary<Type, Table>();

            public Table TableOf(Type type)
            {
                if (!Tables.TryGetValue(type, out var table))
                {
                    table = new Table();
                    Tables[type] = table;
                }

                return table;
            }
        }
    }

    public class Transaction : IDisposable
    {
        public void Commit()
        {
        }

        public void Dispose()
        {
        }
    }
}
