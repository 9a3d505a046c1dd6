/*
 * Stores a department record with an Id key, a Name and an OrId. The MapTo attribute saves it
 * under the schema name DepartmentData instead of the class name. Each property reads and writes
 * its backing field while the object is unmanaged, and the realm once IsManaged is true. The
 * nested RealmHelper copies Name and OrId into storage, reports Id as the key and creates empty
 * instances.
 */
using Realms;

namespace ZennoVex.Services.Data.Models.Common
{
    [global::Realms.WovenAttribute(typeof(RealmHelper))]
    [global::Realms.PreserveAttribute(AllMembers = true)]
    [global::Realms.MapToAttribute("DepartmentData")]
    public partial class CorporateDepartmentData : RealmObject, IData
    {
        /// <summary>
        /// Used only while the object is unmanaged; after CopyToRealm the realm row holds these
        /// values.
        /// </summary>
        private string __backing_Id;
        private string __backing_Name;
        private string __backing_OrId;

        [global::Realms.PrimaryKeyAttribute]
        [global::Realms.PreserveAttribute]
        [global::Realms.WovenPropertyAttribute]
        public string Id
        {
            get
            {
                if (this.IsManaged)
                {
                    return (string)GetValue("Id");
                }

                return __backing_Id;
            }
            set
            {
                if (this.IsManaged)
                {
                    // Key writes on a managed object go through SetValueUnique, unlike the
                    // SetValue used by Name and OrId.
                    SetValueUnique("Id", value);
                    return;
                }

                __backing_Id = value;
                RaisePropertyChanged("Id");
            }
        }

        [global::Realms.PreserveAttribute]
        [global::Realms.WovenPropertyAttribute]
        public string Name
        {
            get
            {
                if (this.IsManaged)
                {
                    return (string)GetValue("Name");
                }

                return __backing_Name;
            }
            set
            {
                if (this.IsManaged)
                {
                    SetValue("Name", value);
                    return;
                }

                __backing_Name = value;
                RaisePropertyChanged("Name");
            }
        }

        [global::Realms.PreserveAttribute]
        [global::Realms.WovenPropertyAttribute]
        public string OrId
        {
            get
            {
                if (this.IsManaged)
                {
                    return (string)GetValue("OrId");
                }

                return __backing_OrId;
            }
            set
            {
                if (this.IsManaged)
                {
                    SetValue("OrId", value);
                    return;
                }

                __backing_OrId = value;
                RaisePropertyChanged("OrId");
            }
        }

        
        [global::Realms.PreserveAttribute]
        public CorporateDepartmentData()
        {
        }

        /// <summary>
        /// Helper named in the Woven attribute, through which the library copies values, reads the
        /// key and creates instances.
        /// </summary>
        private sealed class RealmHelper : global::Realms.Weaving.IRealmObjectHelper
        {
            [global::Realms.PreserveAttribute]
            public RealmHelper()
            {
            }

            /// <summary>
            /// Copies only the two non-key properties through the managed setters. With
            /// skipDefaults true, a null Name or OrId is not written. The update flag is not read,
            /// and Id is left to TryGetPrimaryKeyValue.
            /// </summary>
            [global::Realms.PreserveAttribute]
            public void CopyToRealm(global::Realms.RealmObjectBase instance, bool update, bool skipDefaults)
            {
                var typedInstance = (CorporateDepartmentData)instance;
                if (!skipDefaults || typedInstance.__backing_Name != default)
                {
                    typedInstance.Name = typedInstance.__backing_Name;
                }

                if (!skipDefaults || typedInstance.__backing_OrId != default)
                {
                    typedInstance.OrId = typedInstance.__backing_OrId;
                }
            }

            [global::Realms.PreserveAttribute]
            public bool TryGetPrimaryKeyValue(RealmObject instance, out object value)
            {
                var typedInstance = (CorporateDepartmentData)instance;
                // Returns true even when Id is null, passing null on as the key value.
                value = typedInstance.Id;
                return true;
            }

            /// <summary>
            /// Factory for empty unmanaged instances of this mapped type.
            /// </summary>
            public global::Realms.RealmObjectBase CreateInstance()
            {
                return new CorporateDepartmentData();
            }
        }
    }
}
