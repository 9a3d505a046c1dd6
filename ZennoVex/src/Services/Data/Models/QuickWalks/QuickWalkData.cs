/*
 * Stores one quick-walk record in a Realm database, along with its task counts, notification
 * switches and deferred-action bookkeeping. Every property getter and setter first checks
 * IsManaged. An unmanaged object reads and writes its private backing field and raises
 * PropertyChanged itself. A managed object reads and writes the store through GetValue, SetValue
 * or GetListValue. The nested RealmHelper creates instances and reports Id as the primary key. Its
 * CopyToRealm pushes values that were set on the backing fields into the store through the same
 * property setters, which write to the store only while IsManaged is true.
 */
using ZennoVex.Services.Data.DataSet;
using System;
using System.Collections.Generic;
using Realms;
using Realms.Weaving;
using System.Collections;
using Newtonsoft.Json;
using Realms.Schema;

namespace ZennoVex.Services.Data.Models.QuickWalks
{
	/// <summary>
	/// Woven ties the class to the nested RealmHelper, which Realm uses to build instances and copy
	/// their data. The Preserve attributes keep these members from being stripped by the linker,
	/// because they are reached only through reflection or generated calls.
	/// </summary>
	[Preserve(true, false)]
	[Woven(typeof(QuickWalkData.RealmHelper))]
	public class QuickWalkData : RealmObject, IDeferrableData, IData
	{
        /// <summary>
        /// These backing fields hold the data only while the object is unmanaged. Once it is
        /// managed, every getter reads the store instead, and nothing updates the fields
        /// afterwards, so they keep whatever value they had before.
        /// </summary>
        private string id;
        private string title;
        private DateTimeOffset? dueDate;
        private DateTimeOffset? createdAt;
        private DateTimeOffset? updatedAt;
        private DateTimeOffset? submittedOn;
        private string locationId;
        private string creatorId;
        private string creatorJson;
        private string locationJson;
        private double percentComplete;
        private int status;
        private bool isLocal;
        private bool isDeleted;
        /// <summary>
        /// This is a lazily filled cache of the list that DeferredActionIds returns. It stays null
        /// until the first read. CopyToRealm sets it back to null so that the next read picks up
        /// the store's list.
        /// </summary>
        private IList<string> deferredActionIds;
        /// <summary>
        /// This count is stored separately from deferredActionIds, and nothing in this class keeps
        /// it equal to that list's Count.
        /// </summary>
        private int deferredActionsCount;
        private string creatorName;
        private int quickTasksCount;
        private int openCount;
        private int completedCount;
        private int draftCount;
        private int overdueCount;
        private int readyCount;
        private string roleJson;
        private string userJson;
        private bool notifyRecieverOnTaskAssigned;
        private bool notifyCreatorOnTaskCompleted;
        private bool autoNudge;
        /// <summary>
        /// This value is a long, unlike the int counters. CopyToRealm treats 0 as its default
        /// value.
        /// </summary>
        private long autoNudgeDays;
        private bool notifyOwnerIfOverdue;
        private bool notifyOwnerOnDistribution;
        private bool notifyReceiverOnDistribution;
        /// <summary>
        /// This is a separate integer from status. The two fields are stored and copied
        /// independently.
        /// </summary>
        private int serverStatus;

		/// <summary>
		/// Id is the primary key. Its managed setter calls SetValueUnique rather than SetValue,
		/// which Realm reserves for primary-key properties. CopyToRealm never assigns Id; Realm
		/// obtains the key through TryGetPrimaryKeyValue instead.
		/// </summary>
		[PrimaryKey]
		[Preserve]
        [WovenProperty]
		public string Id
        {
            // When managed, the stored value is cast to string. When unmanaged, the field is
            // returned, and it is null until it is set.
            get => IsManaged ? (string)GetValue("Id") : id;
            set
            {
                // The managed branch returns without raising PropertyChanged. Only an unmanaged
                // write raises PropertyChanged from this setter.
                if (IsManaged)
                {
                    SetValueUnique("Id", value);
                    return;
                }
                id = value;
                RaisePropertyChanged("Id");
            }
        }

        [Preserve]
        [WovenProperty]
        public string Title
        {
            get => IsManaged ? (string)GetValue("Title") : title;
            set
            {
                if (IsManaged)
                {
                    SetValue("Title", value);
                    return;
                }
                title = value;
                RaisePropertyChanged("Title");
            }
        }

        [Preserve]
        [WovenProperty]
        public DateTimeOffset? DueDate
        {
            // Null means no due date. CopyToRealm writes all four nullable dates unconditionally,
            // so a null here clears a stored date even when skipDefaults is true.
            get => IsManaged ? (DateTimeOffset?)GetValue("DueDate") : dueDate;
            set
            {
                if (IsManaged)
                {
                    SetValue("DueDate", value);
                    return;
                }
                dueDate = value;
                RaisePropertyChanged("DueDate");
            }
        }
        [Preserve]
        [WovenProperty]
        public DateTimeOffset? CreatedAt
        {
            get => IsManaged ? (DateTimeOffset?)GetValue("CreatedAt") : createdAt;
            set
            {
                if (IsManaged)
                {
                    SetValue("CreatedAt", value);
                    return;
                }
                createdAt = value;
                RaisePropertyChanged("CreatedAt");
            }
        }
        [Preserve]
        [WovenProperty]
        public DateTimeOffset? UpdatedAt
        {
            get => IsManaged ? (DateTimeOffset?)GetValue("UpdatedAt") : updatedAt;
            set
            {
                if (IsManaged)
                {
                    SetValue("UpdatedAt", value);
                    return;
                }
                updatedAt = value;
                RaisePropertyChanged("UpdatedAt");
            }
        }

        [Preserve]
        [WovenProperty]
        public DateTimeOffset? SubmittedOn
        {
            get => IsManaged ? (DateTimeOffset?)GetValue("SubmittedOn") : submittedOn;
            set
            {
                if (IsManaged)
                {
                    SetValue("SubmittedOn", value);
                    return;
                }
                submittedOn = value;
                RaisePropertyChanged("SubmittedOn");
            }
        }

        [Preserve]
        [WovenProperty]
        [Reference(null)]
        public string LocationId
        {
            get => IsManaged ? (string)GetValue("LocationId") : locationId;
            set
            {
                if (IsManaged)
                {
                    SetValue("LocationId", value);
                    return;
                }
                locationId = value;
                RaisePropertyChanged("LocationId");
            }
        }

        [Preserve]
        [WovenProperty]
        public string CreatorId
        {
            get => IsManaged ? (string)GetValue("CreatorId") : creatorId;
            set
            {
                if (IsManaged)
                {
                    SetValue("CreatorId", value);
                    return;
                }
                creatorId = value;
                RaisePropertyChanged("CreatorId");
            }
        }

        [Preserve]
        [WovenProperty]
        public string CreatorJson
        {
            get => IsManaged ? (string)GetValue("CreatorJson") : creatorJson;
            set
            {
                if (IsManaged)
                {
                    SetValue("CreatorJson", value);
                    return;
                }
                creatorJson = value;
                RaisePropertyChanged("CreatorJson");
            }
        }

        [Preserve]
        [WovenProperty]
        public string LocationJson
        {
            get => IsManaged ? (string)GetValue("LocationJson") : locationJson;
            set
            {
                if (IsManaged)
                {
                    SetValue("LocationJson", value);
                    return;
                }
                locationJson = value;
                RaisePropertyChanged("LocationJson");
            }
        }

        /// <summary>
        /// An unmanaged PercentComplete of 0.0 counts as a default value, so it is skipped when
        /// CopyToRealm runs with skipDefaults true.
        /// </summary>
        [Preserve]
        [WovenProperty]
        public double PercentComplete
        {
            get => IsManaged ? (double)GetValue("PercentComplete") : percentComplete;
            set
            {
                if (IsManaged)
                {
                    SetValue("PercentComplete", value);
                    return;
                }
                percentComplete = value;
                RaisePropertyChanged("PercentComplete");
            }
        }

        /// <summary>
        /// Status is stored as a plain int. This class neither validates its range nor maps it to
        /// named values.
        /// </summary>
        [Preserve]
        [WovenProperty]
        public int Status
        {
            get => IsManaged ? (int)GetValue("Status") : status;
            set
            {
                if (IsManaged)
                {
                    SetValue("Status", value);
                    return;
                }
                status = value;
                RaisePropertyChanged("Status");
            }
        }

        /// <summary>
        /// IsLocal and IsDeleted are plain flags. With skipDefaults true, CopyToRealm copies them
        /// only when they are true, so a false value cannot overwrite a stored true value in that
        /// mode.
        /// </summary>
        [Preserve]
        [WovenProperty]
        public bool IsLocal
        {
            get => IsManaged ? (bool)GetValue("IsLocal") : isLocal;
            set
            {
                if (IsManaged)
                {
                    SetValue("IsLocal", value);
                    return;
                }
                isLocal = value;
                RaisePropertyChanged("IsLocal");
            }
        }

        [Preserve]
        [WovenProperty]
        public bool IsDeleted
        {
            get => IsManaged ? (bool)GetValue("IsDeleted") : isDeleted;
            set
            {
                if (IsManaged)
                {
                    SetValue("IsDeleted", value);
                    return;
                }
                isDeleted = value;
                RaisePropertyChanged("IsDeleted");
            }
        }


        #region IDeferrableData

        /// <summary>
        /// This list has no setter, so callers change its contents in place. The first read fixes
        /// which list is cached: the store's list if the object is managed, or a new List if it is
        /// not. A List cached before the object became managed would stay cached, which is why
        /// CopyToRealm clears the field.
        /// </summary>
        [Preserve]
        [WovenProperty]
        public IList<string> DeferredActionIds
        {
            get
            {
                // The null check ensures that every later read returns the same list instance
                // rather than building or fetching a new one.
                if (deferredActionIds == null)
                {
                    deferredActionIds = IsManaged ? GetListValue<string>("DeferredActionIds") : new List<string>();
                }
                return deferredActionIds;
            }
        }
        /// <summary>
        /// With skipDefaults true, CopyToRealm skips a count of 0. Callers that shrink the list
        /// must write this count themselves.
        /// </summary>
        [Preserve]
        [WovenProperty]
        public int DeferredActionsCount
        {
            get => IsManaged ? (int)GetValue("DeferredActionsCount") : deferredActionsCount;
            set
            {
                if (IsManaged)
                {
                    SetValue("DeferredActionsCount", value);
                    return;
                }
                deferredActionsCount = value;
                RaisePropertyChanged("DeferredActionsCount");
            }
        }
        #endregion

        /// <summary>
        /// CreatorName is stored as its own string alongside CreatorJson. Nothing in this class
        /// derives one from the other.
        /// </summary>
        [Preserve]
        [WovenProperty]
        public string CreatorName
        {
            get => IsManaged ? (string)GetValue("CreatorName") : creatorName;
            set
            {
                if (IsManaged)
                {
                    SetValue("CreatorName", value);
                    return;
                }
                creatorName = value;
                RaisePropertyChanged("CreatorName");
            }
        }

        /// <summary>
        /// QuickTasksCount and the status counters below it are stored numbers, not sums computed
        /// from tasks. For example, nothing here checks that OpenCount plus CompletedCount equals
        /// QuickTasksCount.
        /// </summary>
        [Preserve]
        [WovenProperty]
        public int QuickTasksCount
        {
            get => IsManaged ? (int)GetValue("QuickTasksCount") : quickTasksCount;
            set
            {
                if (IsManaged)
                {
                    SetValue("QuickTasksCount", value);
                    return;
                }
                quickTasksCount = value;
                RaisePropertyChanged("QuickTasksCount");
            }
        }

        [Preserve]
        [WovenProperty]
        public int OpenCount
        {
            get => IsManaged ? (int)GetValue("OpenCount") : openCount;
            set
            {
                if (IsManaged)
                {
                    SetValue("OpenCount", value);
                    return;
                }
                openCount = value;
                RaisePropertyChanged("OpenCount");
            }
        }

        [Preserve]
        [WovenProperty]
        public int CompletedCount
        {
            get => IsManaged ? (int)GetValue("CompletedCount") : completedCount;
            set
            {
                if (IsManaged)
                {
                    SetValue("CompletedCount", value);
                    return;
                }
                completedCount = value;
                RaisePropertyChanged("CompletedCount");
            }
        }

        [Preserve]
        [WovenProperty]
        public int DraftCount
        {
            get => IsManaged ? (int)GetValue("DraftCount") : draftCount;
            set
            {
                if (IsManaged)
                {
                    SetValue("DraftCount", value);
                    return;
                }
                draftCount = value;
                RaisePropertyChanged("DraftCount");
            }
        }

        [Preserve]
        [WovenProperty]
        public int OverdueCount
        {
            get => IsManaged ? (int)GetValue("OverdueCount") : overdueCount;
            set
            {
                if (IsManaged)
                {
                    SetValue("OverdueCount", value);
                    return;
                }
                overdueCount = value;
                RaisePropertyChanged("OverdueCount");
            }
        }

        [Preserve]
        [WovenProperty]
        public int ReadyCount
        {
            get => IsManaged ? (int)GetValue("ReadyCount") : readyCount;
            set
            {
                if (IsManaged)
                {
                    SetValue("ReadyCount", value);
                    return;
                }
                readyCount = value;
                RaisePropertyChanged("ReadyCount");
            }
        }

        /// <summary>
        /// RoleJson and UserJson are kept as raw strings. This class never parses them, so
        /// malformed JSON is stored exactly as given.
        /// </summary>
        [Preserve]
        [WovenProperty]
        public string RoleJson
        {
            get => IsManaged ? (string)GetValue("RoleJson") : roleJson;
            set
            {
                if (IsManaged)
                {
                    SetValue("RoleJson", value);
                    return;
                }
                roleJson = value;
                RaisePropertyChanged("RoleJson");
            }
        }

        [Preserve]
        [WovenProperty]
        public string UserJson
        {
            get => IsManaged ? (string)GetValue("UserJson") : userJson;
            set
            {
                if (IsManaged)
                {
                    SetValue("UserJson", value);
                    return;
                }
                userJson = value;
                RaisePropertyChanged("UserJson");
            }
        }

        /// <summary>
        /// These notification settings are booleans that default to false. With skipDefaults true,
        /// CopyToRealm copies only the ones that are true.
        /// </summary>
        [Preserve]
        [WovenProperty]
        public bool NotifyRecieverOnTaskAssigned
        {
            get => IsManaged ? (bool)GetValue("NotifyRecieverOnTaskAssigned") : notifyRecieverOnTaskAssigned;
            set
            {
                if (IsManaged)
                {
                    SetValue("NotifyRecieverOnTaskAssigned", value);
                    return;
                }
                notifyRecieverOnTaskAssigned = value;
                RaisePropertyChanged("NotifyRecieverOnTaskAssigned");
            }
        }

        [Preserve]
        [WovenProperty]
        public bool NotifyCreatorOnTaskCompleted
        {
            get => IsManaged ? (bool)GetValue("NotifyCreatorOnTaskCompleted") : notifyCreatorOnTaskCompleted;
            set
            {
                if (IsManaged)
                {
                    SetValue("NotifyCreatorOnTaskCompleted", value);
                    return;
                }
                notifyCreatorOnTaskCompleted = value;
                RaisePropertyChanged("NotifyCreatorOnTaskCompleted");
            }
        }

        [Preserve]
        [WovenProperty]
        public bool AutoNudge
        {
            get => IsManaged ? (bool)GetValue("AutoNudge") : autoNudge;
            set
            {
                if (IsManaged)
                {
                    SetValue("AutoNudge", value);
                    return;
                }
                autoNudge = value;
                RaisePropertyChanged("AutoNudge");
            }
        }

        /// <summary>
        /// With AutoNudge false, AutoNudgeDays is still stored and copied. This class does not tie
        /// the two values together.
        /// </summary>
        [Preserve]
        [WovenProperty]
        public long AutoNudgeDays
        {
            get => IsManaged ? (long)GetValue("AutoNudgeDays") : autoNudgeDays;
            set
            {
                if (IsManaged)
                {
                    SetValue("AutoNudgeDays", value);
                    return;
                }
                autoNudgeDays = value;
                RaisePropertyChanged("AutoNudgeDays");
            }
        }

        [Preserve]
        [WovenProperty]
        public bool NotifyOwnerIfOverdue
        {
            get => IsManaged ? (bool)GetValue("NotifyOwnerIfOverdue") : notifyOwnerIfOverdue;
            set
            {
                if (IsManaged)
                {
                    SetValue("NotifyOwnerIfOverdue", value);
                    return;
                }
                notifyOwnerIfOverdue = value;
                RaisePropertyChanged("NotifyOwnerIfOverdue");
            }
        }

        [Preserve]
        [WovenProperty]
        public bool NotifyOwnerOnDistribution
        {
            get => IsManaged ? (bool)GetValue("NotifyOwnerOnDistribution") : notifyOwnerOnDistribution;
            set
            {
                if (IsManaged)
                {
                    SetValue("NotifyOwnerOnDistribution", value);
                    return;
                }
                notifyOwnerOnDistribution = value;
                RaisePropertyChanged("NotifyOwnerOnDistribution");
            }
        }

        [Preserve]
        [WovenProperty]
        public bool NotifyReceiverOnDistribution
        {
            get => IsManaged ? (bool)GetValue("NotifyReceiverOnDistribution") : notifyReceiverOnDistribution;
            set
            {
                if (IsManaged)
                {
                    SetValue("NotifyReceiverOnDistribution", value);
                    return;
                }
                notifyReceiverOnDistribution = value;
                RaisePropertyChanged("NotifyReceiverOnDistribution");
            }
        }

        /// <summary>
        /// ServerStatus follows the same managed and unmanaged routing as Status. It is copied by
        /// CopyToRealm only when it is nonzero or skipDefaults is false.
        /// </summary>
        [Preserve]
        [WovenProperty]
        public int ServerStatus
        {
            get => IsManaged ? (int)GetValue("ServerStatus") : serverStatus;
            set
            {
                if (IsManaged)
                {
                    SetValue("ServerStatus", value);
                    return;
                }
                serverStatus = value;
                RaisePropertyChanged("ServerStatus");
            }
        }

        /// <summary>
        /// Realm needs this parameterless constructor for CreateInstance. A new instance starts
        /// unmanaged, with every field at its default value and no deferred-action list allocated.
        /// </summary>
        [Preserve]
        public QuickWalkData()
        {
        }

        #region Weaver code
        /// <summary>
        /// RealmHelper is the helper that the Woven attribute names. It supplies creation, value
        /// copying and primary-key lookup for QuickWalkData.
        /// </summary>
        private class RealmHelper : IRealmObjectHelper
        {
            /// <summary>
            /// CreateInstance returns a fresh unmanaged object for Realm to bind to stored data.
            /// </summary>
            public RealmObjectBase CreateInstance()
            {
                return new QuickWalkData();
            }

            /// <summary>
            /// CopyToRealm copies each backing field into its property, and the setter stores the
            /// value once the instance is managed. When skipDefaults is true, a field that is null,
            /// zero or false is skipped, leaving the stored value untouched. For example, if
            /// isLocal is false and skipDefaults is true, IsLocal is not written, and a stored true
            /// value stays true. When skipDefaults is false, every field is written, defaults
            /// included.
            /// </summary>
            [Preserve]
            public void CopyToRealm(RealmObjectBase instance, bool update, bool skipDefaults)
            {
                var typedInstance = (QuickWalkData)instance;
                // Strings are skipped only when they are null, so an empty string is still copied.
                if (!skipDefaults || typedInstance.title != null)
                {
                    typedInstance.Title = typedInstance.title;
                }
                // The nullable dates have no default check. A null date is copied even in
                // skipDefaults mode.
                typedInstance.DueDate = typedInstance.dueDate;
                typedInstance.CreatedAt = typedInstance.createdAt;
                typedInstance.UpdatedAt = typedInstance.updatedAt;
                typedInstance.SubmittedOn = typedInstance.submittedOn;
                if (!skipDefaults || typedInstance.locationId != null)
                {
                    typedInstance.LocationId = typedInstance.locationId;
                }
                if (!skipDefaults || typedInstance.creatorId != null)
                {
                    typedInstance.CreatorId = typedInstance.creatorId;
                }
                if (!skipDefaults || typedInstance.creatorJson != null)
                {
                    typedInstance.CreatorJson = typedInstance.creatorJson;
                }
                if (!skipDefaults || typedInstance.locationJson != null)
                {
                    typedInstance.LocationJson = typedInstance.locationJson;
                }
                // The comparison is exact, so 0.0 is skipped in skipDefaults mode while 0.01 is
                // copied.
                if (!skipDefaults || typedInstance.percentComplete != default(double))
                {
                    typedInstance.PercentComplete = typedInstance.percentComplete;
                }
                if (!skipDefaults || typedInstance.status != default(int))
                {
                    typedInstance.Status = typedInstance.status;
                }
                if (!skipDefaults || typedInstance.isLocal != default(bool))
                {
                    typedInstance.IsLocal = typedInstance.isLocal;
                }
                if (!skipDefaults || typedInstance.isDeleted != default(bool))
                {
                    typedInstance.IsDeleted = typedInstance.isDeleted;
                }
                if (!skipDefaults || typedInstance.deferredActionsCount != default(int))
                {
                    typedInstance.DeferredActionsCount = typedInstance.deferredActionsCount;
                }
                if (!skipDefaults || typedInstance.creatorName != null)
                {
                    typedInstance.CreatorName = typedInstance.creatorName;
                }
                if (!skipDefaults || typedInstance.quickTasksCount != default(int))
                {
                    typedInstance.QuickTasksCount = typedInstance.quickTasksCount;
                }
                if (!skipDefaults || typedInstance.openCount != default(int))
                {
                    typedInstance.OpenCount = typedInstance.openCount;
                }
                if (!skipDefaults || typedInstance.completedCount != default(int))
                {
                    typedInstance.CompletedCount = typedInstance.completedCount;
                }
                if (!skipDefaults || typedInstance.draftCount != default(int))
                {
                    typedInstance.DraftCount = typedInstance.draftCount;
                }
                if (!skipDefaults || typedInstance.overdueCount != default(int))
                {
                    typedInstance.OverdueCount = typedInstance.overdueCount;
                }
                if (!skipDefaults || typedInstance.readyCount != default(int))
                {
                    typedInstance.ReadyCount = typedInstance.readyCount;
                }
                if (!skipDefaults || typedInstance.roleJson != null)
                {
                    typedInstance.RoleJson = typedInstance.roleJson;
                }
                if (!skipDefaults || typedInstance.userJson != null)
                {
                    typedInstance.UserJson = typedInstance.userJson;
                }
                if (!skipDefaults || typedInstance.notifyRecieverOnTaskAssigned != default(bool))
                {
                    typedInstance.NotifyRecieverOnTaskAssigned = typedInstance.notifyRecieverOnTaskAssigned;
                }
                if (!skipDefaults || typedInstance.notifyCreatorOnTaskCompleted != default(bool))
                {
                    typedInstance.NotifyCreatorOnTaskCompleted = typedInstance.notifyCreatorOnTaskCompleted;
                }
                if (!skipDefaults || typedInstance.autoNudge != default(bool))
                {
                    typedInstance.AutoNudge = typedInstance.autoNudge;
                }
                if (!skipDefaults || typedInstance.autoNudgeDays != default(long))
                {
                    typedInstance.AutoNudgeDays = typedInstance.autoNudgeDays;
                }
                if (!skipDefaults || typedInstance.notifyOwnerIfOverdue != default(bool))
                {
                    typedInstance.NotifyOwnerIfOverdue = typedInstance.notifyOwnerIfOverdue;
                }
                if (!skipDefaults || typedInstance.notifyOwnerOnDistribution != default(bool))
                {
                    typedInstance.NotifyOwnerOnDistribution = typedInstance.notifyOwnerOnDistribution;
                }
                if (!skipDefaults || typedInstance.notifyReceiverOnDistribution != default(bool))
                {
                    typedInstance.NotifyReceiverOnDistribution = typedInstance.notifyReceiverOnDistribution;
                }
                if (!skipDefaults || typedInstance.serverStatus != default(int))
                {
                    typedInstance.ServerStatus = typedInstance.serverStatus;
                }

                #region DeferredActionIds
                // The local list is saved before the cache field is cleared. The next
                // DeferredActionIds read then fetches the store's list, and the saved items are
                // copied into it.
                var deferredField = typedInstance.deferredActionIds;
                if (!skipDefaults || deferredField != null)
                {
                    IList<string> deferred = deferredField;
                    // Without this step, the getter would return the cached local List, and the
                    // adds below would never reach the store.
                    typedInstance.deferredActionIds = null;
                    // When skipDefaults is false, the stored list is emptied first so that it ends
                    // up equal to the local items. When skipDefaults is true, the items are
                    // appended to whatever the stored list already holds. For example, with a
                    // stored list of [a] and a local list of [b], the result is [b] in the first
                    // case and [a, b] in the second. With skipDefaults false and a null local
                    // list, the stored list ends up empty.
                    if (!skipDefaults)
                    {
                        typedInstance.DeferredActionIds.Clear();
                    }
                    if (deferred != null)
                    {
                        // The loop walks the saved list by index, preserving the order and any
                        // duplicate IDs.
                        for (var i = 0; i < deferred.Count; i++)
                        {
                            typedInstance.DeferredActionIds.Add(deferred[i]);
                        }
                    }
                }
                #endregion
            }

            /// <summary>
            /// TryGetPrimaryKeyValue reports Id as the primary key and returns true every time,
            /// including when Id is null.
            /// </summary>
            [Preserve]
            public bool TryGetPrimaryKeyValue(RealmObject instance, out object value)
            {
                var typedInstance = (QuickWalkData)instance;
                value = typedInstance.Id;
                return true;
            }

            /// <summary>
            /// Realm constructs this helper itself. The helper keeps no state, so one instance can
            /// serve every QuickWalkData object.
            /// </summary>
            [Preserve]
            public RealmHelper()
            {
            }
        }
        #endregion
    }
}
