/*
 * A Realm-persisted task record that holds scalar, date, nullable and JSON-string fields, plus one
 * list of deferred-action ids. Every property follows the same two-mode pattern. While the object
 * is unmanaged, values live in private backing fields and each setter raises a property-change
 * notification. Once the object is managed, reads and writes go through the Realm accessors
 * GetValue, SetValue and GetListValue, and the backing fields are ignored. The nested RealmHelper
 * links the two modes: it creates blank instances, copies the unmanaged field values into the
 * managed accessors, and reports Id as the primary key.
 */
using System;
using System.Collections.Generic;
using Realms;
using Realms.Weaving;
using ZennoVex.Services.Data.DataSet;

namespace ZennoVex.Services.Data.Models.Tasks
{
    /// <summary>
    /// The Woven attribute binds this class to the nested RealmHelper, which holds the create, copy
    /// and primary-key logic for this type.
    /// </summary>
    [Preserve(AllMembers = true)]
    [Woven(typeof(RealmHelper))]
    public class DistributedTaskData : RealmObject, ITaskData, IDeferrableData
    {
        /// <summary>
        /// Backing fields hold each property's value only while the object is unmanaged; every
        /// getter stops reading them once IsManaged is true. CopyToRealm reads them directly, so
        /// they must still hold the values set before the object was managed. Their defaults (null,
        /// 0, false) are exactly what CopyToRealm treats as skippable when skipDefaults is true.
        /// </summary>
        private string _id;
        private bool? _isValidated;
        private DateTimeOffset? _completedAt;
        private int _commentsCount;
        private string _parentJson;
        private string _completedByJson;
        private int _status;
        private bool _isOverdue;
        private string _title;
        private string _description;
        private string _assignedUserJson;
        private string _viewedByJson;
        private int? _priority;
        private DateTimeOffset? _startDate;
        private DateTimeOffset? _dueDate;
        private long? _dueTimeTicks;
        private string _storeVisitJson;
        private string _storeVisitReceiverLevelId;
        private string _storeVisitConductorLevelId;
        private bool _isPrivateVisit;
        private bool _isSelfVisit;
        private string _storeVisitLocationJson;
        private string _storeVisitTypeJson;
        private bool _isJustReadComments;
        private bool _isLocal;
        /// <summary>
        /// Unlike the other fields, this one caches the list object in both modes: a plain List
        /// while unmanaged, or the Realm-backed list once fetched while managed.
        /// </summary>
        private IList<string> _deferredActionIds;
        /// <summary>
        /// A count kept separately from _deferredActionIds; nothing in this class ties it to the
        /// list's Count.
        /// </summary>
        private int _deferredActionsCount;
        private string _parentId;
        private string _creatorJson;
        private string _parentQuickWalkId;
        private string _originalUserJson;
        private string _locationJson;
        private int _ticketId;
        private string _customFormResponseGuid;
        private DateTimeOffset? _updatedAt;
        private string _parentStoreVisitId;
        private string _sectionId;
        private string _questionId;
        private string _changeStatusCommentJson;
        private bool _isAutoCreated;
        private bool _needToNotifyUser;
        private string _screenTitle;
        private string _distrDepartmentId;

        /// <summary>
        /// Parameterless constructor that RealmHelper.CreateInstance relies on; it sets nothing, so
        /// every field starts at its type default.
        /// </summary>
        [Preserve]
        public DistributedTaskData()
        {
        }

        #region IMeta

        /// <summary>
        /// Primary key of the record. CopyToRealm never assigns it; the helper reads it through
        /// TryGetPrimaryKeyValue instead.
        /// </summary>
        [PrimaryKey]
        [Preserve]
        [WovenProperty]
        public string Id
        {
            // Managed objects read the stored column by property name; unmanaged objects return
            // the backing field, which is null until assigned.
            get => IsManaged ? (string) GetValue(nameof(Id)) : _id;
            set
            {
                if (IsManaged)
                {
                    // Id is the only property written with SetValueUnique instead of SetValue,
                    // matching its PrimaryKey attribute.
                    SetValueUnique(nameof(Id), value);
                    return;
                }

                _id = value;
                // Only the unmanaged path raises the notification itself; the managed path returns
                // early without calling RaisePropertyChanged.
                RaisePropertyChanged(nameof(Id));
            }
        }

        #endregion

        #region ITaskResponse

        /// <summary>
        /// Nullable flag, so it can be true, false or unset (null). CopyToRealm writes it even when
        /// skipDefaults is true, because its skip checks cover only non-nullable defaults and
        /// strings.
        /// </summary>
        [Preserve]
        [WovenProperty]
        public bool? IsValidated
        {
            get => IsManaged ? (bool?) GetValue(nameof(IsValidated)) : _isValidated;
            set
            {
                if (IsManaged)
                {
                    SetValue(nameof(IsValidated), value);
                    return;
                }

                _isValidated = value;
                RaisePropertyChanged(nameof(IsValidated));
            }
        }

        /// <summary>
        /// Nullable completion timestamp that this class stores as given; nothing here sets it from
        /// Status or any other field.
        /// </summary>
        [Preserve]
        [WovenProperty]
        public DateTimeOffset? CompletedAt
        {
            get => IsManaged ? (DateTimeOffset?) GetValue(nameof(CompletedAt)) : _completedAt;
            set
            {
                if (IsManaged)
                {
                    SetValue(nameof(CompletedAt), value);
                    return;
                }

                _completedAt = value;
                RaisePropertyChanged(nameof(CompletedAt));
            }
        }

        /// <summary>
        /// Plain int counter with no range check. CopyToRealm skips a value of 0 when skipDefaults
        /// is true.
        /// </summary>
        [Preserve]
        [WovenProperty]
        public int CommentsCount
        {
            get => IsManaged ? (int) GetValue(nameof(CommentsCount)) : _commentsCount;
            set
            {
                if (IsManaged)
                {
                    SetValue(nameof(CommentsCount), value);
                    return;
                }

                _commentsCount = value;
                RaisePropertyChanged(nameof(CommentsCount));
            }
        }

        #endregion

        #region ITask

        /// <summary>
        /// Stored as an opaque string; this class never parses or validates the JSON, so any
        /// string, including malformed text, round-trips unchanged.
        /// </summary>
        [Preserve]
        [WovenProperty]
        public string ParentJson
        {
            get => IsManaged ? (string) GetValue(nameof(ParentJson)) : _parentJson;
            set
            {
                if (IsManaged)
                {
                    SetValue(nameof(ParentJson), value);
                    return;
                }

                _parentJson = value;
                RaisePropertyChanged(nameof(ParentJson));
            }
        }

        [Preserve]
        [WovenProperty]
        public string CompletedByJson
        {
            get => IsManaged ? (string) GetValue(nameof(CompletedByJson)) : _completedByJson;
            set
            {
                if (IsManaged)
                {
                    SetValue(nameof(CompletedByJson), value);
                    return;
                }

                _completedByJson = value;
                RaisePropertyChanged(nameof(CompletedByJson));
            }
        }

        /// <summary>
        /// Status is a raw int with no enum mapping or range enforcement here, so any int value is
        /// accepted and persisted.
        /// </summary>
        [Preserve]
        [WovenProperty]
        public int Status
        {
            get => IsManaged ? (int) GetValue(nameof(Status)) : _status;
            set
            {
                if (IsManaged)
                {
                    SetValue(nameof(Status), value);
                    return;
                }

                _status = value;
                RaisePropertyChanged(nameof(Status));
            }
        }

        /// <summary>
        /// A stored flag, not computed from DueDate; callers must keep it consistent themselves.
        /// </summary>
        [Preserve]
        [WovenProperty]
        public bool IsOverdue
        {
            get => IsManaged ? (bool) GetValue(nameof(IsOverdue)) : _isOverdue;
            set
            {
                if (IsManaged)
                {
                    SetValue(nameof(IsOverdue), value);
                    return;
                }

                _isOverdue = value;
                RaisePropertyChanged(nameof(IsOverdue));
            }
        }

        #endregion

        #region ITodo

        /// <summary>
        /// Title and Description are free strings; null is allowed and is skipped by CopyToRealm
        /// when skipDefaults is true.
        /// </summary>
        [Preserve]
        [WovenProperty]
        public string Title
        {
            get => IsManaged ? (string) GetValue(nameof(Title)) : _title;
            set
            {
                if (IsManaged)
                {
                    SetValue(nameof(Title), value);
                    return;
                }

                _title = value;
                RaisePropertyChanged(nameof(Title));
            }
        }

        [Preserve]
        [WovenProperty]
        public string Description
        {
            get => IsManaged ? (string) GetValue(nameof(Description)) : _description;
            set
            {
                if (IsManaged)
                {
                    SetValue(nameof(Description), value);
                    return;
                }

                _description = value;
                RaisePropertyChanged(nameof(Description));
            }
        }

        [Preserve]
        [WovenProperty]
        public string AssignedUserJson
        {
            get => IsManaged ? (string) GetValue(nameof(AssignedUserJson)) : _assignedUserJson;
            set
            {
                if (IsManaged)
                {
                    SetValue(nameof(AssignedUserJson), value);
                    return;
                }

                _assignedUserJson = value;
                RaisePropertyChanged(nameof(AssignedUserJson));
            }
        }

        [Preserve]
        [WovenProperty]
        public string ViewedByJson
        {
            get => IsManaged ? (string) GetValue(nameof(ViewedByJson)) : _viewedByJson;
            set
            {
                if (IsManaged)
                {
                    SetValue(nameof(ViewedByJson), value);
                    return;
                }

                _viewedByJson = value;
                RaisePropertyChanged(nameof(ViewedByJson));
            }
        }

        /// <summary>
        /// Nullable priority, so null and 0 are distinct values; CopyToRealm copies it
        /// unconditionally.
        /// </summary>
        [Preserve]
        [WovenProperty]
        public int? Priority
        {
            get => IsManaged ? (int?) GetValue(nameof(Priority)) : _priority;
            set
            {
                if (IsManaged)
                {
                    SetValue(nameof(Priority), value);
                    return;
                }

                _priority = value;
                RaisePropertyChanged(nameof(Priority));
            }
        }

        /// <summary>
        /// StartDate, DueDate and DueTimeTicks are independent nullable columns; no ordering or
        /// consistency between them is enforced in this class.
        /// </summary>
        [Preserve]
        [WovenProperty]
        public DateTimeOffset? StartDate
        {
            get => IsManaged ? (DateTimeOffset?) GetValue(nameof(StartDate)) : _startDate;
            set
            {
                if (IsManaged)
                {
                    SetValue(nameof(StartDate), value);
                    return;
                }

                _startDate = value;
                RaisePropertyChanged(nameof(StartDate));
            }
        }

        [Preserve]
        [WovenProperty]
        public DateTimeOffset? DueDate
        {
            get => IsManaged ? (DateTimeOffset?) GetValue(nameof(DueDate)) : _dueDate;
            set
            {
                if (IsManaged)
                {
                    SetValue(nameof(DueDate), value);
                    return;
                }

                _dueDate = value;
                RaisePropertyChanged(nameof(DueDate));
            }
        }

        /// <summary>
        /// Stored as a raw nullable long; this class does not convert it to or from DueDate.
        /// </summary>
        [Preserve]
        [WovenProperty]
        public long? DueTimeTicks
        {
            get => IsManaged ? (long?) GetValue(nameof(DueTimeTicks)) : _dueTimeTicks;
            set
            {
                if (IsManaged)
                {
                    SetValue(nameof(DueTimeTicks), value);
                    return;
                }

                _dueTimeTicks = value;
                RaisePropertyChanged(nameof(DueTimeTicks));
            }
        }

        #endregion

        #region IStoreVisit

        /// <summary>
        /// The store-visit group: JSON strings, two level-id strings and two flags, each copied
        /// with the same skip-default checks in CopyToRealm.
        /// </summary>
        [Preserve]
        [WovenProperty]
        public string StoreVisitJson
        {
            get => IsManaged ? (string) GetValue(nameof(StoreVisitJson)) : _storeVisitJson;
            set
            {
                if (IsManaged)
                {
                    SetValue(nameof(StoreVisitJson), value);
                    return;
                }

                _storeVisitJson = value;
                RaisePropertyChanged(nameof(StoreVisitJson));
            }
        }

        [Preserve]
        [WovenProperty]
        public string StoreVisitReceiverLevelId
        {
            get => IsManaged ? (string) GetValue(nameof(StoreVisitReceiverLevelId)) : _storeVisitReceiverLevelId;
            set
            {
                if (IsManaged)
                {
                    SetValue(nameof(StoreVisitReceiverLevelId), value);
                    return;
                }

                _storeVisitReceiverLevelId = value;
                RaisePropertyChanged(nameof(StoreVisitReceiverLevelId));
            }
        }

        [Preserve]
        [WovenProperty]
        public string StoreVisitConductorLevelId
        {
            get => IsManaged ? (string) GetValue(nameof(StoreVisitConductorLevelId)) : _storeVisitConductorLevelId;
            set
            {
                if (IsManaged)
                {
                    SetValue(nameof(StoreVisitConductorLevelId), value);
                    return;
                }

                _storeVisitConductorLevelId = value;
                RaisePropertyChanged(nameof(StoreVisitConductorLevelId));
            }
        }

        /// <summary>
        /// The two visit flags are independent bools; nothing here prevents both being true at
        /// once.
        /// </summary>
        [Preserve]
        [WovenProperty]
        public bool IsPrivateVisit
        {
            get => IsManaged ? (bool) GetValue(nameof(IsPrivateVisit)) : _isPrivateVisit;
            set
            {
                if (IsManaged)
                {
                    SetValue(nameof(IsPrivateVisit), value);
                    return;
                }

                _isPrivateVisit = value;
                RaisePropertyChanged(nameof(IsPrivateVisit));
            }
        }

        [Preserve]
        [WovenProperty]
        public bool IsSelfVisit
        {
            get => IsManaged ? (bool) GetValue(nameof(IsSelfVisit)) : _isSelfVisit;
            set
            {
                if (IsManaged)
                {
                    SetValue(nameof(IsSelfVisit), value);
                    return;
                }

                _isSelfVisit = value;
                RaisePropertyChanged(nameof(IsSelfVisit));
            }
        }

        [Preserve]
        [WovenProperty]
        public string StoreVisitLocationJson
        {
            get => IsManaged ? (string) GetValue(nameof(StoreVisitLocationJson)) : _storeVisitLocationJson;
            set
            {
                if (IsManaged)
                {
                    SetValue(nameof(StoreVisitLocationJson), value);
                    return;
                }

                _storeVisitLocationJson = value;
                RaisePropertyChanged(nameof(StoreVisitLocationJson));
            }
        }

        [Preserve]
        [WovenProperty]
        public string StoreVisitTypeJson
        {
            get => IsManaged ? (string) GetValue(nameof(StoreVisitTypeJson)) : _storeVisitTypeJson;
            set
            {
                if (IsManaged)
                {
                    SetValue(nameof(StoreVisitTypeJson), value);
                    return;
                }

                _storeVisitTypeJson = value;
                RaisePropertyChanged(nameof(StoreVisitTypeJson));
            }
        }

        #endregion

        #region IOfflineData

        /// <summary>
        /// IsJustReadComments and IsLocal are plain flags; CopyToRealm writes them with
        /// skipDefaults set only when they are true.
        /// </summary>
        [Preserve]
        [WovenProperty]
        public bool IsJustReadComments
        {
            get => IsManaged ? (bool) GetValue(nameof(IsJustReadComments)) : _isJustReadComments;
            set
            {
                if (IsManaged)
                {
                    SetValue(nameof(IsJustReadComments), value);
                    return;
                }

                _isJustReadComments = value;
                RaisePropertyChanged(nameof(IsJustReadComments));
            }
        }

        [Preserve]
        [WovenProperty]
        public bool IsLocal
        {
            get => IsManaged ? (bool) GetValue(nameof(IsLocal)) : _isLocal;
            set
            {
                if (IsManaged)
                {
                    SetValue(nameof(IsLocal), value);
                    return;
                }

                _isLocal = value;
                RaisePropertyChanged(nameof(IsLocal));
            }
        }

        /// <summary>
        /// Get-only list property: callers change its contents but cannot replace the list. It is
        /// filled lazily on first read and then cached in _deferredActionIds.
        /// </summary>
        [Preserve]
        [WovenProperty]
        public IList<string> DeferredActionIds
        {
            get
            {
                // The cached list is reused as long as the field is non-null. A plain List taken
                // while unmanaged would stay cached after the object became managed, which is why
                // CopyToRealm nulls the field before touching this property.
                if (_deferredActionIds == null)
                    _deferredActionIds = IsManaged
                        ? GetListValue<string>(nameof(DeferredActionIds))
                        : new List<string>();

                return _deferredActionIds;
            }
        }

        /// <summary>
        /// Stored independently of DeferredActionIds.Count, so adding or removing ids does not
        /// update it.
        /// </summary>
        [Preserve]
        [WovenProperty]
        public int DeferredActionsCount
        {
            get => IsManaged ? (int) GetValue(nameof(DeferredActionsCount)) : _deferredActionsCount;
            set
            {
                if (IsManaged)
                {
                    SetValue(nameof(DeferredActionsCount), value);
                    return;
                }

                _deferredActionsCount = value;
                RaisePropertyChanged(nameof(DeferredActionsCount));
            }
        }

        #endregion


        #region Extras

        /// <summary>
        /// One of four id strings marked with the Reference attribute, along with
        /// ParentStoreVisitId, SectionId and QuestionId; here it is stored as a plain string column
        /// like the others.
        /// </summary>
        [Reference]
        [Preserve]
        [WovenProperty]
        public string ParentId
        {
            get => IsManaged ? (string) GetValue(nameof(ParentId)) : _parentId;
            set
            {
                if (IsManaged)
                {
                    SetValue(nameof(ParentId), value);
                    return;
                }

                _parentId = value;
                RaisePropertyChanged(nameof(ParentId));
            }
        }

        [Preserve]
        [WovenProperty]
        public string CreatorJson
        {
            get => IsManaged ? (string) GetValue(nameof(CreatorJson)) : _creatorJson;
            set
            {
                if (IsManaged)
                {
                    SetValue(nameof(CreatorJson), value);
                    return;
                }

                _creatorJson = value;
                RaisePropertyChanged(nameof(CreatorJson));
            }
        }

        [Preserve]
        [WovenProperty]
        public string ParentQuickWalkId
        {
            get => IsManaged ? (string) GetValue(nameof(ParentQuickWalkId)) : _parentQuickWalkId;
            set
            {
                if (IsManaged)
                {
                    SetValue(nameof(ParentQuickWalkId), value);
                    return;
                }

                _parentQuickWalkId = value;
                RaisePropertyChanged(nameof(ParentQuickWalkId));
            }
        }

        [Preserve]
        [WovenProperty]
        public string OriginalUserJson
        {
            get => IsManaged ? (string) GetValue(nameof(OriginalUserJson)) : _originalUserJson;
            set
            {
                if (IsManaged)
                {
                    SetValue(nameof(OriginalUserJson), value);
                    return;
                }

                _originalUserJson = value;
                RaisePropertyChanged(nameof(OriginalUserJson));
            }
        }

        [Preserve]
        [WovenProperty]
        public string LocationJson
        {
            get => IsManaged ? (string) GetValue(nameof(LocationJson)) : _locationJson;
            set
            {
                if (IsManaged)
                {
                    SetValue(nameof(LocationJson), value);
                    return;
                }

                _locationJson = value;
                RaisePropertyChanged(nameof(LocationJson));
            }
        }

        /// <summary>
        /// Int identifier where 0 is the default; with skipDefaults true, a 0 is not written, so an
        /// existing stored value is kept.
        /// </summary>
        [Preserve]
        [WovenProperty]
        public int TicketId
        {
            get => IsManaged ? (int) GetValue(nameof(TicketId)) : _ticketId;
            set
            {
                if (IsManaged)
                {
                    SetValue(nameof(TicketId), value);
                    return;
                }

                _ticketId = value;
                RaisePropertyChanged(nameof(TicketId));
            }
        }

        [Preserve]
        [WovenProperty]
        public string CustomFormResponseGuid
        {
            get => IsManaged ? (string) GetValue(nameof(CustomFormResponseGuid)) : _customFormResponseGuid;
            set
            {
                if (IsManaged)
                {
                    SetValue(nameof(CustomFormResponseGuid), value);
                    return;
                }

                _customFormResponseGuid = value;
                RaisePropertyChanged(nameof(CustomFormResponseGuid));
            }
        }

        /// <summary>
        /// Nullable timestamp copied unconditionally by CopyToRealm; this class never sets it
        /// automatically on change.
        /// </summary>
        [Preserve]
        [WovenProperty]
        public DateTimeOffset? UpdatedAt
        {
            get => IsManaged ? (DateTimeOffset?) GetValue(nameof(UpdatedAt)) : _updatedAt;
            set
            {
                if (IsManaged)
                {
                    SetValue(nameof(UpdatedAt), value);
                    return;
                }

                _updatedAt = value;
                RaisePropertyChanged(nameof(UpdatedAt));
            }
        }

        /// <summary>
        /// Reference-marked id string, persisted as-is; no lookup or existence check happens here.
        /// </summary>
        [Reference]
        [Preserve]
        [WovenProperty]
        public string ParentStoreVisitId
        {
            get => IsManaged ? (string) GetValue(nameof(ParentStoreVisitId)) : _parentStoreVisitId;
            set
            {
                if (IsManaged)
                {
                    SetValue(nameof(ParentStoreVisitId), value);
                    return;
                }

                _parentStoreVisitId = value;
                RaisePropertyChanged(nameof(ParentStoreVisitId));
            }
        }

        [Reference]
        [Preserve]
        [WovenProperty]
        public string SectionId
        {
            get => IsManaged ? (string) GetValue(nameof(SectionId)) : _sectionId;
            set
            {
                if (IsManaged)
                {
                    SetValue(nameof(SectionId), value);
                    return;
                }

                _sectionId = value;
                RaisePropertyChanged(nameof(SectionId));
            }
        }

        [Reference]
        [Preserve]
        [WovenProperty]
        public string QuestionId
        {
            get => IsManaged ? (string) GetValue(nameof(QuestionId)) : _questionId;
            set
            {
                if (IsManaged)
                {
                    SetValue(nameof(QuestionId), value);
                    return;
                }

                _questionId = value;
                RaisePropertyChanged(nameof(QuestionId));
            }
        }

        /// <summary>
        /// Opaque JSON string, stored without parsing, like the other Json-suffixed properties.
        /// </summary>
        [Preserve]
        [WovenProperty]
        public string ChangeStatusCommentJson
        {
            get => IsManaged ? (string) GetValue(nameof(ChangeStatusCommentJson)) : _changeStatusCommentJson;
            set
            {
                if (IsManaged)
                {
                    SetValue(nameof(ChangeStatusCommentJson), value);
                    return;
                }

                _changeStatusCommentJson = value;
                RaisePropertyChanged(nameof(ChangeStatusCommentJson));
            }
        }

        /// <summary>
        /// IsAutoCreated and NeedToNotifyUser are plain flags; with skipDefaults, CopyToRealm
        /// writes them only when true.
        /// </summary>
        [Preserve]
        [WovenProperty]
        public bool IsAutoCreated
        {
            get => IsManaged ? (bool) GetValue(nameof(IsAutoCreated)) : _isAutoCreated;
            set
            {
                if (IsManaged)
                {
                    SetValue(nameof(IsAutoCreated), value);
                    return;
                }

                _isAutoCreated = value;
                RaisePropertyChanged(nameof(IsAutoCreated));
            }
        }

        [Preserve]
        [WovenProperty]
        public bool NeedToNotifyUser
        {
            get => IsManaged ? (bool) GetValue(nameof(NeedToNotifyUser)) : _needToNotifyUser;
            set
            {
                if (IsManaged)
                {
                    SetValue(nameof(NeedToNotifyUser), value);
                    return;
                }

                _needToNotifyUser = value;
                RaisePropertyChanged(nameof(NeedToNotifyUser));
            }
        }

        [Preserve]
        [WovenProperty]
        public string ScreenTitle
        {
            get => IsManaged ? (string) GetValue(nameof(ScreenTitle)) : _screenTitle;
            set
            {
                if (IsManaged)
                {
                    SetValue(nameof(ScreenTitle), value);
                    return;
                }

                _screenTitle = value;
                RaisePropertyChanged(nameof(ScreenTitle));
            }
        }

        /// <summary>
        /// Last persisted property; CopyToRealm copies it in the same skip-if-null way as the other
        /// strings.
        /// </summary>
        [Preserve]
        [WovenProperty]
        public string DistrDepartmentId
        {
            get => IsManaged ? (string) GetValue(nameof(DistrDepartmentId)) : _distrDepartmentId;
            set
            {
                if (IsManaged)
                {
                    SetValue(nameof(DistrDepartmentId), value);
                    return;
                }

                _distrDepartmentId = value;
                RaisePropertyChanged(nameof(DistrDepartmentId));
            }
        }

        #endregion


        /// <summary>
        /// Per-type helper that Realm uses through the Woven attribute; it has no state of its own
        /// and works only on the instance passed in.
        /// </summary>
        [Preserve(AllMembers = true)]
        private class RealmHelper : IRealmObjectHelper
        {
            /// <summary>
            /// Returns a fresh unmanaged instance; all fields are at their defaults until Realm or
            /// the caller fills them.
            /// </summary>
            public RealmObjectBase CreateInstance()
            {
                return new DistributedTaskData();
            }


            /// <summary>
            /// Writes each backing field through its public setter. This works only once the
            /// instance is managed: the setters then route to SetValue, whereas an unmanaged
            /// instance would just assign each field to itself. With skipDefaults false, every
            /// property is written. With it true, null strings, zero ints and false bools are left
            /// as they are in storage.
            /// </summary>
            [Preserve]
            public void CopyToRealm(RealmObjectBase instance, bool update, bool skipDefaults)
            {
                // Direct cast, so passing any other RealmObjectBase type throws
                // InvalidCastException.
                var @object = (DistributedTaskData) instance;

                {
                    // Nullable values are written unconditionally, so with skipDefaults true a
                    // null still overwrites a stored value.
                    @object.IsValidated = @object._isValidated;
                    @object.CompletedAt = @object._completedAt;

                    // Example: skipDefaults true and _commentsCount 0 means no write;
                    // _commentsCount 5 means CommentsCount is set to 5. With skipDefaults false, 0
                    // is written as well.
                    if (!skipDefaults || @object._commentsCount != default(int)) @object.CommentsCount = @object._commentsCount;
                }

                {
                    if (!skipDefaults || @object._parentJson != null) @object.ParentJson = @object._parentJson;
                    if (!skipDefaults || @object._completedByJson != null) @object.CompletedByJson = @object._completedByJson;

                    if (!skipDefaults || @object._status != default(int)) @object.Status = @object._status;
                    // For bools the default check is just the value itself: false is skipped and
                    // true is written.
                    if (!skipDefaults || @object._isOverdue) @object.IsOverdue = @object._isOverdue;
                }

                {
                    if (!skipDefaults || @object._title != null) @object.Title = @object._title;
                    if (!skipDefaults || @object._description != null) @object.Description = @object._description;

                    if (!skipDefaults || @object._assignedUserJson != null) @object.AssignedUserJson = @object._assignedUserJson;
                    if (!skipDefaults || @object._viewedByJson != null) @object.ViewedByJson = @object._viewedByJson;

                    // Priority and the three date/tick values are nullable, so they bypass the
                    // skip checks and are always written.
                    @object.Priority = @object._priority;

                    @object.StartDate = @object._startDate;
                    @object.DueDate = @object._dueDate;
                    @object.DueTimeTicks = @object._dueTimeTicks;
                }

                {
                    if (!skipDefaults || @object._storeVisitJson != null) @object.StoreVisitJson = @object._storeVisitJson;

                    if (!skipDefaults || @object._storeVisitReceiverLevelId != null) @object.StoreVisitReceiverLevelId = @object._storeVisitReceiverLevelId;
                    if (!skipDefaults || @object._storeVisitConductorLevelId != null) @object.StoreVisitConductorLevelId = @object._storeVisitConductorLevelId;

                    if (!skipDefaults || @object._isPrivateVisit) @object.IsPrivateVisit = @object._isPrivateVisit;
                    if (!skipDefaults || @object._isSelfVisit) @object.IsSelfVisit = @object._isSelfVisit;

                    if (!skipDefaults || @object._storeVisitLocationJson != null) @object.StoreVisitLocationJson = @object._storeVisitLocationJson;
                    if (!skipDefaults || @object._storeVisitTypeJson != null) @object.StoreVisitTypeJson = @object._storeVisitTypeJson;
                }

                {
                    if (!skipDefaults || @object._isJustReadComments) @object.IsJustReadComments = @object._isJustReadComments;
                    if (!skipDefaults || @object._isLocal) @object.IsLocal = @object._isLocal;

                    // The list is copied when defaults are not skipped, or when a local list
                    // exists. With skipDefaults true and a null field, the stored list stays
                    // untouched.
                    if (!skipDefaults || @object._deferredActionIds != null)
                    {
                        // Holds the unmanaged List so its items can still be read after the cache
                        // field is cleared.
                        var list = @object._deferredActionIds;
                        // Clearing the cache forces the next DeferredActionIds read to fetch the
                        // Realm-backed list through GetListValue, rather than return the local
                        // List.
                        @object._deferredActionIds = null;
                        // A full write empties the stored list first, so its contents end up equal
                        // to the local items. When defaults are skipped, items are appended to
                        // what is already stored.
                        if (!skipDefaults) @object.DeferredActionIds.Clear();
                        // Example: a local list ["a","b"] with skipDefaults false clears the Realm
                        // list, then adds "a" then "b" in that order.
                        if (list != null)
                            for (var i = 0; i < list.Count; i++)
                                @object.DeferredActionIds.Add(list[i]);
                    }

                    // Copied after the list but not derived from it; the stored count is whatever
                    // the field held.
                    if (!skipDefaults || @object._deferredActionsCount != default(int)) @object.DeferredActionsCount = @object._deferredActionsCount;
                }

                {
                    // The extras group follows the same rule: strings are skipped when null, ints
                    // when 0 and bools when false, and only when skipDefaults is true.
                    if (!skipDefaults || @object._parentId != null) @object.ParentId = @object._parentId;
                    if (!skipDefaults || @object._creatorJson != null) @object.CreatorJson = @object._creatorJson;
                    if (!skipDefaults || @object._parentQuickWalkId != null) @object.ParentQuickWalkId = @object._parentQuickWalkId;
                    if (!skipDefaults || @object._originalUserJson != null) @object.OriginalUserJson = @object._originalUserJson;
                    if (!skipDefaults || @object._locationJson != null) @object.LocationJson = @object._locationJson;
                    if (!skipDefaults || @object._ticketId != default(int)) @object.TicketId = @object._ticketId;
                    if (!skipDefaults || @object._customFormResponseGuid != null) @object.CustomFormResponseGuid = @object._customFormResponseGuid;

                    // UpdatedAt is nullable, so it is written even when skipDefaults is true, like
                    // the other nullable values.
                    @object.UpdatedAt = @object._updatedAt;

                    if (!skipDefaults || @object._parentStoreVisitId != null) @object.ParentStoreVisitId = @object._parentStoreVisitId;
                    if (!skipDefaults || @object._sectionId != null) @object.SectionId = @object._sectionId;
                    if (!skipDefaults || @object._questionId != null) @object.QuestionId = @object._questionId;
                    if (!skipDefaults || @object._changeStatusCommentJson != null) @object.ChangeStatusCommentJson = @object._changeStatusCommentJson;
                    if (!skipDefaults || @object._isAutoCreated) @object.IsAutoCreated = @object._isAutoCreated;
                    if (!skipDefaults || @object._needToNotifyUser) @object.NeedToNotifyUser = @object._needToNotifyUser;
                    if (!skipDefaults || @object._screenTitle != null) @object.ScreenTitle = @object._screenTitle;
                    if (!skipDefaults || @object._distrDepartmentId != null) @object.DistrDepartmentId = @object._distrDepartmentId;
                }
            }


            /// <summary>
            /// Always reports that a primary key exists and returns Id as an object; if Id is null,
            /// value is null while the method still returns true.
            /// </summary>
            [Preserve]
            public bool TryGetPrimaryKeyValue(RealmObject instance, out object value)
            {
                // Direct cast, so it throws for a RealmObject of any other type.
                var @object = (DistributedTaskData) instance;

                value = @object.Id;
                return true;
            }
        }
    }
}
