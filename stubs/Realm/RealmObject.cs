// Stand-in for the Realm package: the base of stored objects, with the members woven models call.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Realms
{
    public abstract class RealmObjectBase : INotifyPropertyChanged
    {
        private Realm _realm;

        internal Realm.Row Row { get; set; }

        /// <summary>A plain (unwoven) model's getter-only list gets the list the store supplies.</summary>
        protected RealmObjectBase()
        {
            foreach (var field in Realm.ListFieldsOf(GetType()))
            {
                if (field.GetValue(this) == null)
                {
                    field.SetValue(this, Activator.CreateInstance(typeof(RealmList<>).MakeGenericType(field.FieldType.GetGenericArguments())));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsManaged => _realm != null;

        /// <summary>An unmanaged object is valid; a managed one until it is removed or its store is deleted.</summary>
        public bool IsValid => !IsManaged || !Row.Removed;

        public Realm Realm => _realm;

        internal void Manage(Realm realm, Realm.Row row)
        {
            _realm = realm;
            Row = row;
        }

        protected object GetValue(string propertyName)
        {
            lock (Row)
            {
                if (Row.Values.TryGetValue(propertyName, out var value))
                {
                    return value;
                }
            }

            // A column never written holds its type's default, as a new row does.
            var type = GetType().GetProperties().FirstOrDefault(p => p.Name == propertyName)?.PropertyType;
            return type != null && type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
        }

        protected void SetValue(string propertyName, object value)
        {
            lock (Row)
            {
                Row.Values[propertyName] = value;
            }

            RaisePropertyChanged(propertyName);
        }

        /// <summary>Sets the primary key of a managed object; another object holding that key is an error.</summary>
        protected void SetValueUnique(string propertyName, object value)
        {
            var current = GetValue(propertyName);
            if (Equals(current, value))
            {
                return;
            }

            _realm.ChangeKey(this, current, value);
            SetValue(propertyName, value);
        }

        protected IList<T> GetListValue<T>(string propertyName)
        {
            lock (Row)
            {
                if (!Row.Values.TryGetValue(propertyName, out var list) || !(list is RealmList<T>))
                {
                    list = new RealmList<T>();
                    Row.Values[propertyName] = list;
                }

                var realmList = (RealmList<T>)list;
                realmList.Realm = _realm;
                return realmList;
            }
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public abstract class RealmObject : RealmObjectBase
    {
    }
}
