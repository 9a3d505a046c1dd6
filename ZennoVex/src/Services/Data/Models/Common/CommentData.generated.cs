/*
 * Defines a comment record stored with Realm. While the object is unmanaged, each property reads
 * and writes its own backing field. Once IsManaged is true, each property goes to the realm
 * through GetValue and SetValue instead. An instance is built detached with the parameterless
 * constructor and filled through its setters, which also raise PropertyChanged; once it belongs to
 * a realm, the nested RealmHelper's CopyToRealm pushes each backing value through the now-managed
 * setters into storage. The helper also gives the library the primary key, read from Id, and a
 * factory for empty instances. DeferredActionIds is the only collection, has no setter, and uses
 * its backing field as a cache for whichever list the getter first returns.
 */
using System;
using Realms;
using System.Collections.Generic;
using ZennoVex.Services.Data.DataSet;

namespace ZennoVex.Services.Data.Models.Common
{
    [global::Realms.WovenAttribute(typeof(RealmHelper))]
    [global::Realms.PreserveAttribute(AllMembers = true)]
    public partial class CommentData : RealmObject, IDeferrableData, IData
    {
        /// <summary>
        /// The scalar backing fields hold values only while the object is unmanaged. Once it is
        /// managed, the getters and setters skip them entirely, so anything left in them afterwards
        /// is no longer updated.
        /// </summary>
        private string __backing_Id;
        private string __backing_CreatorJson;
        private System.DateTimeOffset? __backing_CreatedAt;
        private string __backing_Text;
        private string __backing_DistributedTaskComment;
        private string __backing_AttachmentsJson;
        private string __backing_Field;
        private string __backing_OwningEntityId;
        private string __backing_UniqueGuid;
        private bool __backing_IsPublicComment;
        private bool __backing_SendToAllMembers;
        private bool __backing_NotifyAll;
        private int __backing_Type;
        private bool __backing_IsLocal;
        /// <summary>
        /// Unlike the scalar fields, this one is still used after the object is managed: the
        /// DeferredActionIds getter stores the realm list here and returns it on every later call.
        /// </summary>
        private IList<string> __backing_DeferredActionIds;
        private int __backing_DeferredActionsCount;
        private string __backing_GroupId;
        private string __backing_ActionDataTitle;
        private string __backing_ActionDataInfo;
        private string __backing_ActionDataAdditionalInfo;
        private string __backing_Annotation;

        /// <summary>
        /// Primary key. RealmHelper reads it in TryGetPrimaryKeyValue, and its managed setter uses
        /// SetValueUnique instead of the SetValue used by every other property.
        /// </summary>
        [global::Realms.PrimaryKeyAttribute]
        [global::Realms.PreserveAttribute]
        [global::Realms.WovenPropertyAttribute]
        public string Id
        {
            get
            {
                // IsManaged picks the source for every property in this class: the realm row when
                // true, the backing field when false.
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
                    // On a managed object the write goes to the realm and returns early, so this
                    // setter raises no PropertyChanged itself; only the unmanaged branch below
                    // calls RaisePropertyChanged.
                    SetValueUnique("Id", value);
                    return;
                }

                __backing_Id = value;
                // The field is assigned before the event is raised, so a handler that reads Id
                // already sees the new value.
                RaisePropertyChanged("Id");
            }
        }

        /// <summary>
        /// Kept as one string column. Nothing in this class parses or checks its contents, and the
        /// same holds for AttachmentsJson.
        /// </summary>
        [global::Realms.PreserveAttribute]
        [global::Realms.WovenPropertyAttribute]
        
        public string CreatorJson
        {
            get
            {
                if (this.IsManaged)
                {
                    return (string)GetValue("CreatorJson");
                }

                return __backing_CreatorJson;
            }
            set
            {
                if (this.IsManaged)
                {
                    SetValue("CreatorJson", value);
                    return;
                }

                __backing_CreatorJson = value;
                RaisePropertyChanged("CreatorJson");
            }
        }

        /// <summary>
        /// Nullable, so a time that was never set reads as null, and the cast in the getter accepts
        /// a null stored value.
        /// </summary>
        [global::Realms.PreserveAttribute]
        [global::Realms.WovenPropertyAttribute]
        
        public System.DateTimeOffset? CreatedAt
        {
            get
            {
                if (this.IsManaged)
                {
                    return (System.DateTimeOffset?)GetValue("CreatedAt");
                }

                return __backing_CreatedAt;
            }
            set
            {
                if (this.IsManaged)
                {
                    SetValue("CreatedAt", value);
                    return;
                }

                __backing_CreatedAt = value;
                RaisePropertyChanged("CreatedAt");
            }
        }

        [global::Realms.PreserveAttribute]
        [global::Realms.WovenPropertyAttribute]
        
        public string Text
        {
            get
            {
                if (this.IsManaged)
                {
                    return (string)GetValue("Text");
                }

                return __backing_Text;
            }
            set
            {
                if (this.IsManaged)
                {
                    SetValue("Text", value);
                    return;
                }

                __backing_Text = value;
                RaisePropertyChanged("Text");
            }
        }

        [global::Realms.PreserveAttribute]
        [global::Realms.WovenPropertyAttribute]
        
        public string DistributedTaskComment
        {
            get
            {
                if (this.IsManaged)
                {
                    return (string)GetValue("DistributedTaskComment");
                }

                return __backing_DistributedTaskComment;
            }
            set
            {
                if (this.IsManaged)
                {
                    SetValue("DistributedTaskComment", value);
                    return;
                }

                __backing_DistributedTaskComment = value;
                RaisePropertyChanged("DistributedTaskComment");
            }
        }

        [global::Realms.PreserveAttribute]
        [global::Realms.WovenPropertyAttribute]
        
        public string AttachmentsJson
        {
            get
            {
                if (this.IsManaged)
                {
                    return (string)GetValue("AttachmentsJson");
                }

                return __backing_AttachmentsJson;
            }
            set
            {
                if (this.IsManaged)
                {
                    SetValue("AttachmentsJson", value);
                    return;
                }

                __backing_AttachmentsJson = value;
                RaisePropertyChanged("AttachmentsJson");
            }
        }

        [global::Realms.PreserveAttribute]
        [global::Realms.WovenPropertyAttribute]
        
        public string Field
        {
            get
            {
                if (this.IsManaged)
                {
                    return (string)GetValue("Field");
                }

                return __backing_Field;
            }
            set
            {
                if (this.IsManaged)
                {
                    SetValue("Field", value);
                    return;
                }

                __backing_Field = value;
                RaisePropertyChanged("Field");
            }
        }

        [global::Realms.PreserveAttribute]
        [global::Realms.WovenPropertyAttribute]
        [Reference]
        
        public string OwningEntityId
        {
            get
            {
                if (this.IsManaged)
                {
                    return (string)GetValue("OwningEntityId");
                }

                return __backing_OwningEntityId;
            }
            set
            {
                if (this.IsManaged)
                {
                    SetValue("OwningEntityId", value);
                    return;
                }

                __backing_OwningEntityId = value;
                RaisePropertyChanged("OwningEntityId");
            }
        }

        [global::Realms.PreserveAttribute]
        [global::Realms.WovenPropertyAttribute]
        
        public string UniqueGuid
        {
            get
            {
                if (this.IsManaged)
                {
                    return (string)GetValue("UniqueGuid");
                }

                return __backing_UniqueGuid;
            }
            set
            {
                if (this.IsManaged)
                {
                    SetValue("UniqueGuid", value);
                    return;
                }

                __backing_UniqueGuid = value;
                RaisePropertyChanged("UniqueGuid");
            }
        }

        /// <summary>
        /// For bool and int properties, a false or 0 value looks the same as one never set, which
        /// decides whether CopyToRealm writes it under skipDefaults.
        /// </summary>
        [global::Realms.PreserveAttribute]
        [global::Realms.WovenPropertyAttribute]
        
        public bool IsPublicComment
        {
            get
            {
                if (this.IsManaged)
                {
                    return (bool)GetValue("IsPublicComment");
                }

                return __backing_IsPublicComment;
            }
            set
            {
                if (this.IsManaged)
                {
                    SetValue("IsPublicComment", value);
                    return;
                }

                __backing_IsPublicComment = value;
                RaisePropertyChanged("IsPublicComment");
            }
        }

        [global::Realms.PreserveAttribute]
        [global::Realms.WovenPropertyAttribute]
        
        public bool SendToAllMembers
        {
            get
            {
                if (this.IsManaged)
                {
                    return (bool)GetValue("SendToAllMembers");
                }

                return __backing_SendToAllMembers;
            }
            set
            {
                if (this.IsManaged)
                {
                    SetValue("SendToAllMembers", value);
                    return;
                }

                __backing_SendToAllMembers = value;
                RaisePropertyChanged("SendToAllMembers");
            }
        }

        [global::Realms.PreserveAttribute]
        [global::Realms.WovenPropertyAttribute]
        
        public bool NotifyAll
        {
            get
            {
                if (this.IsManaged)
                {
                    return (bool)GetValue("NotifyAll");
                }

                return __backing_NotifyAll;
            }
            set
            {
                if (this.IsManaged)
                {
                    SetValue("NotifyAll", value);
                    return;
                }

                __backing_NotifyAll = value;
                RaisePropertyChanged("NotifyAll");
            }
        }

        /// <summary>
        /// Stored as a raw int with no mapping to named values here. A value of 0 counts as default
        /// and is not written by CopyToRealm when skipDefaults is true.
        /// </summary>
        [global::Realms.PreserveAttribute]
        [global::Realms.WovenPropertyAttribute]
        [Reference]
        
        public int Type
        {
            get
            {
                if (this.IsManaged)
                {
                    return (int)GetValue("Type");
                }

                return __backing_Type;
            }
            set
            {
                if (this.IsManaged)
                {
                    SetValue("Type", value);
                    return;
                }

                __backing_Type = value;
                RaisePropertyChanged("Type");
            }
        }

        [global::Realms.PreserveAttribute]
        [global::Realms.WovenPropertyAttribute]
        
        public bool IsLocal
        {
            get
            {
                if (this.IsManaged)
                {
                    return (bool)GetValue("IsLocal");
                }

                return __backing_IsLocal;
            }
            set
            {
                if (this.IsManaged)
                {
                    SetValue("IsLocal", value);
                    return;
                }

                __backing_IsLocal = value;
                RaisePropertyChanged("IsLocal");
            }
        }

        [global::Realms.PreserveAttribute]
        [global::Realms.WovenPropertyAttribute]
        
        public IList<string> DeferredActionIds
        {
            // On the first call, a managed object fetches the realm list through GetListValue and
            // an unmanaged one gets a new empty List. Either list is cached in the backing field
            // and returned on every later call. With no setter, callers change the contents of the
            // returned list instead of replacing it. Reading this on an unmanaged object also
            // makes the backing field non-null, which changes how CopyToRealm handles it.
            get { return __backing_DeferredActionIds ?? (this.IsManaged ? __backing_DeferredActionIds = GetListValue<string>("DeferredActionIds") : __backing_DeferredActionIds = new List<string>()); }
        }

        /// <summary>
        /// Stored as its own int; nothing in this class ties it to DeferredActionIds.Count.
        /// </summary>
        [global::Realms.PreserveAttribute]
        [global::Realms.WovenPropertyAttribute]
        
        public int DeferredActionsCount
        {
            get
            {
                if (this.IsManaged)
                {
                    return (int)GetValue("DeferredActionsCount");
                }

                return __backing_DeferredActionsCount;
            }
            set
            {
                if (this.IsManaged)
                {
                    SetValue("DeferredActionsCount", value);
                    return;
                }

                __backing_DeferredActionsCount = value;
                RaisePropertyChanged("DeferredActionsCount");
            }
        }

        [global::Realms.PreserveAttribute]
        [global::Realms.WovenPropertyAttribute]
        [Reference]
        
        public string GroupId
        {
            get
            {
                if (this.IsManaged)
                {
                    return (string)GetValue("GroupId");
                }

                return __backing_GroupId;
            }
            set
            {
                if (this.IsManaged)
                {
                    SetValue("GroupId", value);
                    return;
                }

                __backing_GroupId = value;
                RaisePropertyChanged("GroupId");
            }
        }

        [global::Realms.PreserveAttribute]
        [global::Realms.WovenPropertyAttribute]
        
        public string ActionDataTitle
        {
            get
            {
                if (this.IsManaged)
                {
                    return (string)GetValue("ActionDataTitle");
                }

                return __backing_ActionDataTitle;
            }
            set
            {
                if (this.IsManaged)
                {
                    SetValue("ActionDataTitle", value);
                    return;
                }

                __backing_ActionDataTitle = value;
                RaisePropertyChanged("ActionDataTitle");
            }
        }

        [global::Realms.PreserveAttribute]
        [global::Realms.WovenPropertyAttribute]
        
        public string ActionDataInfo
        {
            get
            {
                if (this.IsManaged)
                {
                    return (string)GetValue("ActionDataInfo");
                }

                return __backing_ActionDataInfo;
            }
            set
            {
                if (this.IsManaged)
                {
                    SetValue("ActionDataInfo", value);
                    return;
                }

                __backing_ActionDataInfo = value;
                RaisePropertyChanged("ActionDataInfo");
            }
        }

        [global::Realms.PreserveAttribute]
        [global::Realms.WovenPropertyAttribute]
        
        public string ActionDataAdditionalInfo
        {
            get
            {
                if (this.IsManaged)
                {
                    return (string)GetValue("ActionDataAdditionalInfo");
                }

                return __backing_ActionDataAdditionalInfo;
            }
            set
            {
                if (this.IsManaged)
                {
                    SetValue("ActionDataAdditionalInfo", value);
                    return;
                }

                __backing_ActionDataAdditionalInfo = value;
                RaisePropertyChanged("ActionDataAdditionalInfo");
            }
        }

        [global::Realms.PreserveAttribute]
        [global::Realms.WovenPropertyAttribute]
        
        public string Annotation
        {
            get
            {
                if (this.IsManaged)
                {
                    return (string)GetValue("Annotation");
                }

                return __backing_Annotation;
            }
            set
            {
                if (this.IsManaged)
                {
                    SetValue("Annotation", value);
                    return;
                }

                __backing_Annotation = value;
                RaisePropertyChanged("Annotation");
            }
        }

        
        /// <summary>
        /// Creates an unmanaged instance with every backing field at its default; CreateInstance in
        /// the helper calls it.
        /// </summary>
        [global::Realms.PreserveAttribute]
        public CommentData()
        {
        }

        /// <summary>
        /// Helper named in the class's Woven attribute. The Realm library calls it to copy an
        /// unmanaged object's values into storage, to read its key and to create empty instances.
        /// </summary>
        private sealed class RealmHelper : global::Realms.Weaving.IRealmObjectHelper
        {
            [global::Realms.PreserveAttribute]
            public RealmHelper()
            {
            }

            /// <summary>
            /// Expects the instance to be managed already, so each assignment below runs the
            /// managed branch of its setter and writes the backing value into the realm. On an
            /// unmanaged instance the same lines would only rewrite the fields and raise
            /// PropertyChanged. With skipDefaults true, a property whose backing value is null,
            /// false or 0 is not written. For example, with Text null, IsLocal false and Field set,
            /// only Field of the three is written. The update flag is not read, and Id is not
            /// copied because the key comes from TryGetPrimaryKeyValue.
            /// </summary>
            [global::Realms.PreserveAttribute]
            public void CopyToRealm(global::Realms.RealmObjectBase instance, bool update, bool skipDefaults)
            {
                // The cast assumes the library passes a CommentData; any other type throws
                // InvalidCastException here.
                var typedInstance = (CommentData)instance;
                // String fields are compared with null, so under skipDefaults any non-null string
                // is written and only null ones are skipped.
                if (!skipDefaults || typedInstance.__backing_CreatorJson != default)
                {
                    typedInstance.CreatorJson = typedInstance.__backing_CreatorJson;
                }

                // CreatedAt has no skipDefaults check, so it is always written, and a null time is
                // stored as null.
                typedInstance.CreatedAt = typedInstance.__backing_CreatedAt;
                if (!skipDefaults || typedInstance.__backing_Text != default)
                {
                    typedInstance.Text = typedInstance.__backing_Text;
                }

                if (!skipDefaults || typedInstance.__backing_DistributedTaskComment != default)
                {
                    typedInstance.DistributedTaskComment = typedInstance.__backing_DistributedTaskComment;
                }

                if (!skipDefaults || typedInstance.__backing_AttachmentsJson != default)
                {
                    typedInstance.AttachmentsJson = typedInstance.__backing_AttachmentsJson;
                }

                if (!skipDefaults || typedInstance.__backing_Field != default)
                {
                    typedInstance.Field = typedInstance.__backing_Field;
                }

                if (!skipDefaults || typedInstance.__backing_OwningEntityId != default)
                {
                    typedInstance.OwningEntityId = typedInstance.__backing_OwningEntityId;
                }

                if (!skipDefaults || typedInstance.__backing_UniqueGuid != default)
                {
                    typedInstance.UniqueGuid = typedInstance.__backing_UniqueGuid;
                }

                // With skipDefaults true, an IsPublicComment of false is not written from the
                // backing field.
                if (!skipDefaults || typedInstance.__backing_IsPublicComment != default)
                {
                    typedInstance.IsPublicComment = typedInstance.__backing_IsPublicComment;
                }

                if (!skipDefaults || typedInstance.__backing_SendToAllMembers != default)
                {
                    typedInstance.SendToAllMembers = typedInstance.__backing_SendToAllMembers;
                }

                if (!skipDefaults || typedInstance.__backing_NotifyAll != default)
                {
                    typedInstance.NotifyAll = typedInstance.__backing_NotifyAll;
                }

                if (!skipDefaults || typedInstance.__backing_Type != default)
                {
                    typedInstance.Type = typedInstance.__backing_Type;
                }

                if (!skipDefaults || typedInstance.__backing_IsLocal != default)
                {
                    typedInstance.IsLocal = typedInstance.__backing_IsLocal;
                }

                if (!skipDefaults || typedInstance.__backing_DeferredActionsCount != default)
                {
                    typedInstance.DeferredActionsCount = typedInstance.__backing_DeferredActionsCount;
                }

                if (!skipDefaults || typedInstance.__backing_GroupId != default)
                {
                    typedInstance.GroupId = typedInstance.__backing_GroupId;
                }

                if (!skipDefaults || typedInstance.__backing_ActionDataTitle != default)
                {
                    typedInstance.ActionDataTitle = typedInstance.__backing_ActionDataTitle;
                }

                if (!skipDefaults || typedInstance.__backing_ActionDataInfo != default)
                {
                    typedInstance.ActionDataInfo = typedInstance.__backing_ActionDataInfo;
                }

                if (!skipDefaults || typedInstance.__backing_ActionDataAdditionalInfo != default)
                {
                    typedInstance.ActionDataAdditionalInfo = typedInstance.__backing_ActionDataAdditionalInfo;
                }

                if (!skipDefaults || typedInstance.__backing_Annotation != default)
                {
                    typedInstance.Annotation = typedInstance.__backing_Annotation;
                }

                // The list is handled last and differently. It is copied only when skipDefaults is
                // false or the backing field is non-null. If the unmanaged object never read
                // DeferredActionIds, the field is still null, and with skipDefaults true the whole
                // block is skipped.
                if (!skipDefaults || typedInstance.__backing_DeferredActionIds != default)
                {
                    var wovenValue = typedInstance.__backing_DeferredActionIds;
                    // Clearing the cache must happen before the getter is used below. With the
                    // field null, the getter now runs on a managed object, so it fetches and
                    // caches the realm list instead of returning the in-memory one.
                    typedInstance.__backing_DeferredActionIds = null;
                    // The realm list is emptied only when defaults are not skipped; with
                    // skipDefaults true the items are added to whatever the list already holds.
                    if (!skipDefaults)
                    {
                        typedInstance.DeferredActionIds.Clear();
                    }

                    // wovenValue can be null here only when skipDefaults is false and the getter
                    // was never called; then the realm list is just cleared.
                    if (wovenValue != null)
                    {
                        // Copies by index in order. An in-memory list of "a", "b" ends as "a", "b"
                        // in the realm list, after the clear when skipDefaults is false.
                        for (int i = 0; i < wovenValue.Count; i++)
                        {
                            typedInstance.DeferredActionIds.Add(wovenValue[i]);
                        }
                    }
                }
            }

            /// <summary>
            /// Always reports success with the current Id, even when Id was never set and is null.
            /// </summary>
            [global::Realms.PreserveAttribute]
            public bool TryGetPrimaryKeyValue(RealmObject instance, out object value)
            {
                var typedInstance = (CommentData)instance;
                value = typedInstance.Id;
                return true;
            }

            /// <summary>
            /// Returns a new unmanaged instance with no data and no key until it is filled.
            /// </summary>
            public global::Realms.RealmObjectBase CreateInstance()
            {
                return new CommentData();
            }
        }
    }
}
