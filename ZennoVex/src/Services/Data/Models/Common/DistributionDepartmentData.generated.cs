/*
 * Stores a distribution department record keyed by Id, with Name, OrId and two further string
 * columns, RolesJson and LocationsJson. Each property reads its backing field while the object is
 * unmanaged and the realm once IsManaged is true. Setters on an unmanaged instance also raise
 * PropertyChanged, while managed writes return without raising it. When the object is added to a
 * realm, the nested RealmHelper's CopyToRealm writes the four non-key values through the managed
 * setters. TryGetPrimaryKeyValue supplies Id, and CreateInstance gives the library empty
 * instances.
 */
using Realms;

namespace ZennoVex.Services.Data.Models.Common
{
    [global::Realms.WovenAttribute(typeof(RealmHelper))]
    [global::Realms.PreserveAttribute(AllMembers = true)]
    public partial class DistributionDepartmentData : RealmObject, IData
    {
        /// <summary>
        /// The backing fields matter only until the object is managed; after that, getters and
        /// setters skip them and they are no longer updated.
        /// </summary>
        private string __backing_Id;
        private string __backing_Name;
        private string __backing_OrId;
        private string __backing_RolesJson;
        private string __backing_LocationsJson;

        /// <summary>
        /// Primary key, read by RealmHelper's TryGetPrimaryKeyValue and never copied by
        /// CopyToRealm.
        /// </summary>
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
                    // Managed key writes use SetValueUnique; the unmanaged branch below just
                    // stores the value and raises PropertyChanged.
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

        /// <summary>
        /// Plain string column. Nothing in this class parses or checks its contents, and
        /// LocationsJson is handled the same way.
        /// </summary>
        [global::Realms.PreserveAttribute]
        [global::Realms.WovenPropertyAttribute]
        
        public string RolesJson
        {
            get
            {
                if (this.IsManaged)
                {
                    return (string)GetValue("RolesJson");
                }

                return __backing_RolesJson;
            }
            set
            {
                if (this.IsManaged)
                {
                    SetValue("RolesJson", value);
                    return;
                }

                __backing_RolesJson = value;
                RaisePropertyChanged("RolesJson");
            }
        }

        [global::Realms.PreserveAttribute]
        [global::Realms.WovenPropertyAttribute]
        
        public string LocationsJson
        {
            get
            {
                if (this.IsManaged)
                {
                    return (string)GetValue("LocationsJson");
                }

                return __backing_LocationsJson;
            }
            set
            {
                if (this.IsManaged)
                {
                    SetValue("LocationsJson", value);
                    return;
                }

                __backing_LocationsJson = value;
                RaisePropertyChanged("LocationsJson");
            }
        }

        
        [global::Realms.PreserveAttribute]
        public DistributionDepartmentData()
        {
        }

        /// <summary>
        /// Helper named in the Woven attribute, through which the library copies values into
        /// storage, reads the key and creates instances.
        /// </summary>
        private sealed class RealmHelper : global::Realms.Weaving.IRealmObjectHelper
        {
            [global::Realms.PreserveAttribute]
            public RealmHelper()
            {
            }

            /// <summary>
            /// Expects the instance to be managed already, so each assignment writes through to the
            /// realm and not back into the field it reads from. The update flag is not read. For
            /// example, with skipDefaults true, Name set and RolesJson null, Name is written and
            /// RolesJson is left alone. With skipDefaults false, all four properties are written,
            /// nulls included.
            /// </summary>
            [global::Realms.PreserveAttribute]
            public void CopyToRealm(global::Realms.RealmObjectBase instance, bool update, bool skipDefaults)
            {
                // The cast assumes a DistributionDepartmentData is passed; any other type throws
                // InvalidCastException.
                var typedInstance = (DistributionDepartmentData)instance;
                if (!skipDefaults || typedInstance.__backing_Name != default)
                {
                    typedInstance.Name = typedInstance.__backing_Name;
                }

                if (!skipDefaults || typedInstance.__backing_OrId != default)
                {
                    typedInstance.OrId = typedInstance.__backing_OrId;
                }

                if (!skipDefaults || typedInstance.__backing_RolesJson != default)
                {
                    typedInstance.RolesJson = typedInstance.__backing_RolesJson;
                }

                if (!skipDefaults || typedInstance.__backing_LocationsJson != default)
                {
                    typedInstance.LocationsJson = typedInstance.__backing_LocationsJson;
                }
            }

            [global::Realms.PreserveAttribute]
            public bool TryGetPrimaryKeyValue(RealmObject instance, out object value)
            {
                var typedInstance = (DistributionDepartmentData)instance;
                // Key lookup always succeeds; a null Id is passed on as the key value.
                value = typedInstance.Id;
                return true;
            }

            /// <summary>
            /// Returns a new unmanaged instance with every field null.
            /// </summary>
            public global::Realms.RealmObjectBase CreateInstance()
            {
                return new DistributionDepartmentData();
            }
        }
    }
}
