/*
 * Stores one user record in Realm, and each property works in two modes. While the object is
 * unmanaged, a property reads and writes its private field and raises PropertyChanged; once it is
 * managed, reads and writes go through GetValue and SetValue. The nested RealmHelper creates blank
 * instances, copies the private fields through the setters in CopyToRealm, and reports Id as the
 * primary key. Through GetReferences, a record with Id "u1" and PrimaryLocationId 7 yields an
 * unnamed reference "u1" and a reference named PrimaryLocationId with value "7"; with
 * PrimaryLocationId null, only the first is returned.
 */
using System;
using System.Collections.Generic;
using Realms;
using Realms.Weaving;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models;

namespace ZennoVex.Services.Data.Models.Common
{
    /// <summary>
    /// Woven points at the nested RealmHelper as this type's helper, and Preserve with AllMembers
    /// covers every member; the SuppressMessage attributes only silence analyzer rules.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "<pending>")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("CodeQuality", "IDE0051:Remove unused private members", Justification = "<pending>")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Minor Code Smell", "S1172:Unused method parameters should be removed", Justification = "<Pending>")]
    [Preserve(AllMembers = true)]
    [Woven(typeof(RealmHelper))]
    public class UserData : RealmObject, IData
    {
        /// <summary>
        /// These fields hold the values only while IsManaged is false; when it is true the getters
        /// skip them, so they can be stale. CopyToRealm reads them back and pushes them through the
        /// setters.
        /// </summary>
        private string _Id;
        private Int64? _OrganizationId;
        private string _Name;
        private string _FullName;
        private string _Email;
        private string _Photo;
        /// <summary>
        /// Not nullable, so an unset value is default(DateTimeOffset), and CopyToRealm writes that
        /// value as well.
        /// </summary>
        private DateTimeOffset _LastUpdatedAt;
        private Int64? _PrimaryLocationId;
        private IList<Int64> _AdditionalLocationIds;
        private string _RolesIdsIndex;
        private string _SearchIndex;

        /// <summary>
        /// Primary key, so the setter uses SetValueUnique; Equals and GetHashCode also depend on
        /// this value being set.
        /// </summary>
        [PrimaryKey]
        [Preserve]
        [WovenProperty]
        public string Id
        {
            get
            {
                // When managed, the value comes from the realm and the cast converts it to string;
                // the _Id field is ignored even if it differs.
                return IsManaged ? (string)this.GetValue("Id") : this._Id;
            }

            set
            {
                // An unmanaged object raises PropertyChanged itself. In the managed branch the
                // change reaches listeners through Realm's notifications.
                if (!IsManaged)
                {
                    this._Id = value;
                    this.RaisePropertyChanged("Id");
                }
                else
                {
                    // The managed path for the key uses SetValueUnique rather than SetValue,
                    // unlike every other setter in this class.
                    this.SetValueUnique("Id", value);
                }
            }
        }

        [Preserve]
        [WovenProperty]
        public Int64? OrganizationId
        {
            get
            {
                // The cast to a nullable Int64 lets a stored null come back as null instead of
                // failing.
                return IsManaged ? (Int64?)this.GetValue("OrganizationId") : this._OrganizationId;
            }

            set
            {
                if (!IsManaged)
                {
                    this._OrganizationId = value;
                    this.RaisePropertyChanged("OrganizationId");
                }
                else
                {
                    this.SetValue("OrganizationId", value);
                }
            }
        }

        [Preserve]
        [WovenProperty]
        public string Name
        {
            get
            {
                return IsManaged ? (string)this.GetValue("Name") : this._Name;
            }

            set
            {
                if (!IsManaged)
                {
                    this._Name = value;
                    this.RaisePropertyChanged("Name");
                }
                else
                {
                    this.SetValue("Name", value);
                }
            }
        }

        [Preserve]
        [WovenProperty]
        public string FullName
        {
            get
            {
                return IsManaged ? (string)this.GetValue("FullName") : this._FullName;
            }

            set
            {
                if (!IsManaged)
                {
                    this._FullName = value;
                    this.RaisePropertyChanged("FullName");
                }
                else
                {
                    this.SetValue("FullName", value);
                }
            }
        }

        [Preserve]
        [WovenProperty]
        public string Email
        {
            get
            {
                return IsManaged ? (string)this.GetValue("Email") : this._Email;
            }

            set
            {
                if (!IsManaged)
                {
                    this._Email = value;
                    this.RaisePropertyChanged("Email");
                }
                else
                {
                    this.SetValue("Email", value);
                }
            }
        }

        [Preserve]
        [WovenProperty]
        public string Photo
        {
            get
            {
                return IsManaged ? (string)this.GetValue("Photo") : this._Photo;
            }

            set
            {
                if (!IsManaged)
                {
                    this._Photo = value;
                    this.RaisePropertyChanged("Photo");
                }
                else
                {
                    this.SetValue("Photo", value);
                }
            }
        }

        [Preserve]
        [WovenProperty]
        public DateTimeOffset LastUpdatedAt
        {
            get
            {
                // The cast here has a non-nullable target, unlike the nullable id properties.
                return IsManaged ? (DateTimeOffset)this.GetValue("LastUpdatedAt") : this._LastUpdatedAt;
            }

            set
            {
                if (!IsManaged)
                {
                    this._LastUpdatedAt = value;
                    this.RaisePropertyChanged("LastUpdatedAt");
                }
                else
                {
                    this.SetValue("LastUpdatedAt", value);
                }
            }
        }

        /// <summary>
        /// Marked as a reference, so GetReferences reports this property under its own name, with
        /// the id as a string value, whenever it is not null.
        /// </summary>
        [Reference]
        [Preserve]
        [WovenProperty]
        public Int64? PrimaryLocationId
        {
            get
            {
                // This getter feeds GetReferences: a null result means no PrimaryLocationId
                // reference, and a value such as 7 becomes the string "7".
                return IsManaged ? (Int64?)this.GetValue("PrimaryLocationId") : this._PrimaryLocationId;
            }

            set
            {
                if (!IsManaged)
                {
                    this._PrimaryLocationId = value;
                    this.RaisePropertyChanged("PrimaryLocationId");
                }
                else
                {
                    this.SetValue("PrimaryLocationId", value);
                }
            }
        }

        /// <summary>
        /// Read-only; callers change the contents, not the list itself. The list is created on
        /// first read: a Realm-backed list when managed, a plain List when not. It is then cached
        /// in the field.
        /// </summary>
        [Preserve]
        [WovenProperty]
        public IList<Int64> AdditionalLocationIds
        {
            get
            {
                // The cache is cleared in CopyToRealm so the next read picks up the managed list
                // rather than the detached one.
                if (_AdditionalLocationIds == null)
                {
                    if (this.IsManaged)
                    {
                        _AdditionalLocationIds = this.GetListValue<Int64>("AdditionalLocationIds");
                    }
                    else
                    {
                        _AdditionalLocationIds = new List<Int64>();
                    }
                }

                // Each later read returns the same cached list instance until CopyToRealm clears
                // the field.
                return _AdditionalLocationIds;
            }
        }

        [Preserve]
        [WovenProperty]
        public string RolesIdsIndex
        {
            get
            {
                // Follows the same managed or unmanaged split as the other string properties;
                // nothing in this class computes this value from other fields.
                return IsManaged ? (string)this.GetValue("RolesIdsIndex") : this._RolesIdsIndex;
            }

            set
            {
                if (!IsManaged)
                {
                    this._RolesIdsIndex = value;
                    this.RaisePropertyChanged("RolesIdsIndex");
                }
                else
                {
                    this.SetValue("RolesIdsIndex", value);
                }
            }
        }

        [Preserve]
        [WovenProperty]
        public string SearchIndex
        {
            get
            {
                // Like RolesIdsIndex, only stored and read here; nothing in this class fills it
                // in.
                return IsManaged ? (string)this.GetValue("SearchIndex") : this._SearchIndex;
            }

            set
            {
                if (!IsManaged)
                {
                    this._SearchIndex = value;
                    this.RaisePropertyChanged("SearchIndex");
                }
                else
                {
                    this.SetValue("SearchIndex", value);
                }
            }
        }

        /// <summary>
        /// Two records are equal when their Ids are equal, whatever their other fields hold or
        /// whether they are managed.
        /// </summary>
        public override bool Equals(Object obj)
        {
            return obj is UserData other && Object.Equals(this.Id, other.Id);
        }

        /// <summary>
        /// Throws when Id is null, so a record must have an Id before it goes into a hash-based
        /// collection.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Id.GetHashCode();
        }

        /// <summary>
        /// RealmHelper.CreateInstance uses this constructor, so the resulting object starts with
        /// every field at its default.
        /// </summary>
        [Preserve]
        public UserData()
        {
        }

        /// <summary>
        /// Lets Realm create instances and copy unmanaged field values into a managed object.
        /// </summary>
        private class RealmHelper : IRealmObjectHelper
        {
            [Preserve]
            public RealmHelper()
            {
            }

            public RealmObjectBase CreateInstance()
            {
                // The returned object is unmanaged and empty: null strings, null ids, default
                // LastUpdatedAt, and no list until first read.
                return new UserData();
            }

            [Preserve]
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "<pending>")]
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
            public void CopyToRealm(RealmObjectBase instance, bool update, bool skipDefaults)
            {
                // From here on every assignment goes through a public setter, so a value only
                // reaches the realm if IsManaged is true for this instance.
                var managedObject = (UserData)instance;
                // OrganizationId has no skipDefaults check, so a null field value overwrites what
                // is stored. For example, with skipDefaults true and _OrganizationId null, the
                // stored OrganizationId becomes null.
                managedObject.OrganizationId = managedObject._OrganizationId;
                // For strings, skipDefaults leaves a stored value alone when the field is null.
                // Without it, a null field value clears the stored one.
                if (!skipDefaults || managedObject._Name != null)
                {
                    managedObject.Name = managedObject._Name;
                }

                if (!skipDefaults || managedObject._FullName != null)
                {
                    managedObject.FullName = managedObject._FullName;
                }

                if (!skipDefaults || managedObject._Email != null)
                {
                    managedObject.Email = managedObject._Email;
                }

                if (!skipDefaults || managedObject._Photo != null)
                {
                    managedObject.Photo = managedObject._Photo;
                }

                // Written whatever skipDefaults says, so a record built without setting
                // LastUpdatedAt stores default(DateTimeOffset).
                managedObject.LastUpdatedAt = managedObject._LastUpdatedAt;
                // Like OrganizationId, this is copied without a skipDefaults check, so a null
                // field value clears any stored location id.
                managedObject.PrimaryLocationId = managedObject._PrimaryLocationId;
                if (!skipDefaults || managedObject._RolesIdsIndex != null)
                {
                    managedObject.RolesIdsIndex = managedObject._RolesIdsIndex;
                }

                if (!skipDefaults || managedObject._SearchIndex != null)
                {
                    managedObject.SearchIndex = managedObject._SearchIndex;
                }

                // The field still holds the detached list. It is kept in a local and the field
                // nulled, so the getter below returns the managed list, and the items are copied
                // into that.
                if (!skipDefaults || managedObject._AdditionalLocationIds != null)
                {
                    var listOfPrimitives = managedObject._AdditionalLocationIds;
                    managedObject._AdditionalLocationIds = null;
                    // A full copy replaces the stored list. With skipDefaults the items are
                    // appended to whatever is already stored.
                    if (!skipDefaults)
                    {
                        // This read goes through the getter after the field was nulled, so it
                        // fetches and caches the managed list and clears that list.
                        managedObject.AdditionalLocationIds.Clear();
                    }

                    if (listOfPrimitives != null)
                    {
                        for (var i = 0; i < listOfPrimitives.Count; i++)
                        {
                            // Each read of AdditionalLocationIds here returns the managed list
                            // cached by the earlier read, not the detached list kept in
                            // listOfPrimitives.
                            managedObject.AdditionalLocationIds.Add(listOfPrimitives[i]);
                        }
                    }
                }
            }

            [Preserve]
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "<pending>")]
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
            public bool TryGetPrimaryKeyValue(RealmObject instance, out object value)
            {
                var managedObject = (UserData)instance;
                // Reads the Id property, so the result depends on IsManaged, and it can be null if
                // Id was never set.
                value = managedObject.Id;
                // Reports success whatever the value is, including a null Id.
                return true;
            }
        }
    }
}
