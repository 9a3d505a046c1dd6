/*
 * Maps one custom form record onto Realm storage, with scalar values, a list of deferred action
 * IDs and a list of section objects. Every property has two modes: while the object is unmanaged,
 * it reads and writes private backing fields. Once it is managed, it reads and writes the stored
 * row through GetValue and SetValue. The nested RealmHelper moves an unmanaged object's field
 * values into storage when the object is added to a Realm, and it reports Id as the primary key.
 * The backing fields matter only before that handover and during it, apart from the two list
 * caches.
 */
using Realms;
using System;
using System.Collections.Generic;
using ZennoVex.Services.Data;
using ZennoVex.Services.Data.Models.CustomForms;

namespace ZennoVex.Services.Data.Models.CustomForms
{
    [Preserve(AllMembers = true)]
    [Woven(typeof(CustomFormData.RealmHelper))]
    public partial class CustomFormData : RealmObject, IDeferrableData, IData
#line hidden
    {
        /// <summary>
        /// These backing fields hold values only while IsManaged is false. CopyToRealm reads them
        /// to copy an unmanaged object's data into storage.
        /// </summary>
        private string _id;
        private string _formGuid;
        private bool _isLocal;
        /// <summary>
        /// This is a lazy cache for the list property. It may hold an in-memory list or a
        /// Realm-backed list, depending on IsManaged when the getter first ran.
        /// </summary>
        private IList<string> _deferredActionIds;
        private int _deferredActionsCount;
        private string _guid;
        private string _formTypeString;
        private IList<CustomFormSectionData> _sections;
        private string _name;
        private bool? _forceCompletion;
        private bool? _hideScore;
        private string _conductorName;
        private string _locationName;
        private string _originalId;
        private bool? _formFieldRulesSetEnabled;
        private int? _rulesVersion;
        private string _rulesListV1Json;

        [PrimaryKey]
        [Preserve]
        [WovenProperty]
        public string Id
        {
            // Id is the primary key. A managed write uses SetValueUnique rather than the plain
            // SetValue that the other properties use.
            get { return IsManaged ? (string)this.GetValue("Id") : this._id; }
            set { if (!IsManaged) { this._id = value; this.RaisePropertyChanged("Id"); } else this.SetValueUnique("Id", value); }
        }

        [Preserve]
        [WovenProperty]
        public string FormGuid
        {
            get { return IsManaged ? (string)this.GetValue("FormGuid") : this._formGuid; }
            set { if (!IsManaged) { this._formGuid = value; this.RaisePropertyChanged("FormGuid"); } else this.SetValue("FormGuid", value); }
        }

        [Preserve]
        [WovenProperty]
        public bool IsLocal
        {
            get { return IsManaged ? (bool)this.GetValue("IsLocal") : this._isLocal; }
            set { if (!IsManaged) { this._isLocal = value; this.RaisePropertyChanged("IsLocal"); } else this.SetValue("IsLocal", value); }
        }

        [Preserve]
        [WovenProperty]
        public IList<string> DeferredActionIds
        {
            get
            {
                // The list is created once and then cached. A managed object gets the stored list
                // from GetListValue, so Add or Clear on it change the stored record. An unmanaged
                // object gets an empty in-memory list. The cache is never refreshed on its own, so
                // CopyToRealm clears it after the object becomes managed.
                if (_deferredActionIds == null)
                {
                    var __managedList = this;
                    if (IsManaged)
                    {
                        __managedList._deferredActionIds = this.GetListValue<string>("DeferredActionIds");
                    }
                    else
                    {
                        __managedList._deferredActionIds = new List<string>();
                    }
                }
                return _deferredActionIds;
            }
        }

        [Preserve]
        [WovenProperty]
        public int DeferredActionsCount
        {
            get { return IsManaged ? (int)this.GetValue("DeferredActionsCount") : this._deferredActionsCount; }
            set { if (!IsManaged) { this._deferredActionsCount = value; this.RaisePropertyChanged("DeferredActionsCount"); } else this.SetValue("DeferredActionsCount", value); }
        }

        [Preserve]
        [WovenProperty]
        public string Guid
        {
            get { return IsManaged ? (string)this.GetValue("Guid") : this._guid; }
            set { if (!IsManaged) { this._guid = value; this.RaisePropertyChanged("Guid"); } else this.SetValue("Guid", value); }
        }

        [Preserve]
        [WovenProperty]
        public string FormTypeString
        {
            get { return IsManaged ? (string)this.GetValue("FormTypeString") : this._formTypeString; }
            set { if (!IsManaged) { this._formTypeString = value; this.RaisePropertyChanged("FormTypeString"); } else this.SetValue("FormTypeString", value); }
        }

        [Preserve]
        [WovenProperty]
        public IList<CustomFormSectionData> Sections
        {
            get
            {
                // This works like DeferredActionIds: the first read caches either the stored
                // section list or a new in-memory list, depending on IsManaged at that moment.
                if (_sections == null)
                {
                    var __managedList = this;
                    if (IsManaged)
                    {
                        __managedList._sections = this.GetListValue<CustomFormSectionData>("Sections");
                    }
                    else
                    {
                        __managedList._sections = new List<CustomFormSectionData>();
                    }
                }
                return _sections;
            }
        }

        [Preserve]
        [WovenProperty]
        public string Name
        {
            get { return IsManaged ? (string)this.GetValue("Name") : this._name; }
            set { if (!IsManaged) { this._name = value; this.RaisePropertyChanged("Name"); } else this.SetValue("Name", value); }
        }

        [Preserve]
        [WovenProperty]
        public bool? ForceCompletion
        {
            // Null is a distinct stored state here, separate from true and false. CopyToRealm
            // therefore copies this value even when skipDefaults is set.
            get { return IsManaged ? (bool?)this.GetValue("ForceCompletion") : this._forceCompletion; }
            set { if (!IsManaged) { this._forceCompletion = value; this.RaisePropertyChanged("ForceCompletion"); } else this.SetValue("ForceCompletion", value); }
        }

        /// <summary>
        /// Whether scoring is hidden/disabled for this form.
        /// </summary>
        [Preserve]
        [WovenProperty]
        public bool? HideScore
        {
            get { return IsManaged ? (bool?)this.GetValue("HideScore") : this._hideScore; }
            set { if (!IsManaged) { this._hideScore = value; this.RaisePropertyChanged("HideScore"); } else this.SetValue("HideScore", value); }
        }

        [Preserve]
        [WovenProperty]
        public string ConductorName
        {
            get { return IsManaged ? (string)this.GetValue("ConductorName") : this._conductorName; }
            set { if (!IsManaged) { this._conductorName = value; this.RaisePropertyChanged("ConductorName"); } else this.SetValue("ConductorName", value); }
        }

        [Preserve]
        [WovenProperty]
        public string LocationName
        {
            get { return IsManaged ? (string)this.GetValue("LocationName") : this._locationName; }
            set { if (!IsManaged) { this._locationName = value; this.RaisePropertyChanged("LocationName"); } else this.SetValue("LocationName", value); }
        }

        [Preserve]
        [WovenProperty]
        public string OriginalId
        {
            get { return IsManaged ? (string)this.GetValue("OriginalId") : this._originalId; }
            set { if (!IsManaged) { this._originalId = value; this.RaisePropertyChanged("OriginalId"); } else this.SetValue("OriginalId", value); }
        }

        [Preserve]
        [WovenProperty]
        public bool? FormFieldRulesSetEnabled
        {
            get { return IsManaged ? (bool?)this.GetValue("FormFieldRulesSetEnabled") : this._formFieldRulesSetEnabled; }
            set { if (!IsManaged) { this._formFieldRulesSetEnabled = value; this.RaisePropertyChanged("FormFieldRulesSetEnabled"); } else this.SetValue("FormFieldRulesSetEnabled", value); }
        }

        [Preserve]
        [WovenProperty]
        public int? RulesVersion
        {
            // When this value is null, no rules version was recorded. That is different from
            // version 0.
            get { return IsManaged ? (int?)this.GetValue("RulesVersion") : this._rulesVersion; }
            set { if (!IsManaged) { this._rulesVersion = value; this.RaisePropertyChanged("RulesVersion"); } else this.SetValue("RulesVersion", value); }
        }

        [Preserve]
        [WovenProperty]
        public string RulesListV1Json
        {
            get { return IsManaged ? (string)this.GetValue("RulesListV1Json") : this._rulesListV1Json; }
            set { if (!IsManaged) { this._rulesListV1Json = value; this.RaisePropertyChanged("RulesListV1Json"); } else this.SetValue("RulesListV1Json", value); }
        }


    }
}
namespace ZennoVex.Services.Data.Models.CustomForms
{
    public partial class CustomFormData
    {
        /// <summary>
        /// The Realm library uses this helper to create instances, to copy an unmanaged object's
        /// fields into a Realm and to read the primary key.
        /// </summary>
        [Preserve(AllMembers = true)]
        class RealmHelper : global::Realms.Weaving.IRealmObjectHelper
#line hidden
        {
            /// <summary>
            /// This returns a new object that is not yet managed. Its fields stay at their defaults
            /// until a Realm binds it or values are set.
            /// </summary>
            public RealmObjectBase CreateInstance()
            {
                return new CustomFormData();
            }

            [Preserve]
            public void CopyToRealm(RealmObjectBase instance, bool update, bool skipDefaults)
            {
                // When this runs, the instance is already managed, so each property setter below
                // writes to storage through SetValue. The values come from the private fields that
                // were filled while the object was unmanaged.
                var target = (CustomFormData)instance;

                // When skipDefaults is true, a field still at its default is not written. For
                // example, a null _formGuid is skipped. When skipDefaults is false, every listed
                // value is written, including nulls.
                if (!skipDefaults || target._formGuid != default(string))
                {
                    target.FormGuid = target._formGuid;
                }

                if (!skipDefaults || target._isLocal != default(bool))
                {
                    // With skipDefaults set, IsLocal is written only when it is true. A
                    // DeferredActionsCount of 0 is skipped, but 3 is stored.
                    target.IsLocal = target._isLocal;
                }

                if (!skipDefaults || target._deferredActionsCount != default(int))
                {
                    target.DeferredActionsCount = target._deferredActionsCount;
                }

                if (!skipDefaults || target._guid != default(string))
                {
                    target.Guid = target._guid;
                }

                if (!skipDefaults || target._formTypeString != default(string))
                {
                    target.FormTypeString = target._formTypeString;
                }

                if (!skipDefaults || target._name != default(string))
                {
                    target.Name = target._name;
                }

                // These nullable flags are copied without the skipDefaults check, so a null value
                // is written even when defaults are being skipped.
                target.ForceCompletion = target._forceCompletion;
                target.HideScore = target._hideScore;
                if (!skipDefaults || target._conductorName != default(string))
                {
                    target.ConductorName = target._conductorName;
                }

                if (!skipDefaults || target._locationName != default(string))
                {
                    target.LocationName = target._locationName;
                }

                // Id is not copied in this method. TryGetPrimaryKeyValue reads it below, so the
                // key has to be on the object already.
                if (!skipDefaults || target._originalId != default(string))
                {
                    target.OriginalId = target._originalId;
                }

                // Like ForceCompletion and HideScore, these two nullable values are always copied,
                // whether or not skipDefaults is set.
                target.FormFieldRulesSetEnabled = target._formFieldRulesSetEnabled;
                target.RulesVersion = target._rulesVersion;
                if (!skipDefaults || target._rulesListV1Json != default(string))
                {
                    target.RulesListV1Json = target._rulesListV1Json;
                }

                if (!skipDefaults || target._deferredActionIds != default(IList<string>))
                {
                    // The in-memory list is kept aside and then the cache is cleared. That forces
                    // the next DeferredActionIds read to fetch the stored list. Without this step,
                    // the getter would keep returning the old unmanaged list, and the Adds below
                    // would never reach storage.
                    var __original = target._deferredActionIds;
                    target._deferredActionIds = null;
                    // The stored list is emptied only when defaults are not skipped, so that it
                    // ends up exactly equal to the in-memory list. If a caller had already read
                    // DeferredActionIds while the object was unmanaged, the cached list could be
                    // empty instead of null and would still be copied in.
                    if (!skipDefaults) target.DeferredActionIds.Clear();
                    if (__original != null)
                    {
                        // The IDs are appended in their original order. Given ["a", "b"], the
                        // stored list ends as ["a", "b"] after any clearing.
                        for (var i = 0; i < __original.Count; i++)
                        {
                            target.DeferredActionIds.Add(__original[i]);
                        }
                    }
                }

                if (!skipDefaults || target._sections != default(IList<CustomFormSectionData>))
                {
                    // This is the same cache reset as for DeferredActionIds. The next Sections
                    // read returns the stored list instead of the in-memory one.
                    var __original = target._sections;
                    target._sections = null;
                    if (!skipDefaults) target.Sections.Clear();
                    if (__original != null)
                    {
                        for (var i = 0; i < __original.Count; i++)
                        {
                            // Each section is added to the Realm itself before it is linked into
                            // the list. The update flag is passed through, so a section whose key
                            // already exists is updated rather than rejected, depending on how the
                            // caller set that flag.
                            target.Realm.Add(__original[i], update);
                            target.Sections.Add(__original[i]);
                        }
                    }
                }

            }

            [Preserve]
            public bool TryGetPrimaryKeyValue(RealmObject instance, out object value)
            {
                // This always reports success. The value is whatever Id holds, which can be null
                // if it was never set.
                var target = (CustomFormData)instance;
                value = target.Id;
                return true;
            }

            [Preserve]
            public RealmHelper()
            {
            }
        }

        /// <summary>
        /// The parameterless constructor is the one CreateInstance calls. It leaves every field at
        /// its default, with both list caches null until first read.
        /// </summary>
        [Preserve]
        public CustomFormData()
        {
        }
    }
}
