/*
 * Defines a Realm-persisted quick task record that implements ITaskData and IDeferrableData, so
 * the same object can be handled through either interface. It holds data only, with no behaviour:
 * nested details such as assignees, creator, completer and attachments are kept as JSON text, and
 * related records are linked by string ids rather than object references.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Realms;
using System.ComponentModel;
using ZennoVex.Services.Data.DataSet;

namespace ZennoVex.Services.Data.Models.Tasks
{
    public class QuickTaskData : RealmObject, ITaskData, IDeferrableData
    {
        /// <summary>
        /// Realm keys the object on Id, so it must be unique within a realm; adding a second object
        /// with an existing Id fails unless the add is done as an update.
        /// </summary>
        [PrimaryKey]
        public string Id { get; set; }
        public int Status { get; set; } = 0;
        public string LocationId { get; set; }

        public long SelectedLocationId { get; set; }
        public bool IsAssignedToMyself { get; set; }
        public bool IsQuickWalkTask { get; set; }
        public bool IsStoreVisitTask { get; set; }
        public bool NotifyRecieverOnTaskAssigned { get; set; }

        public bool NotifyCreatorOnTaskCompleted { get; set; }

        public bool AutoNudge { get; set; }

        /// <summary>
        /// Nullable, so "no interval" can be stored as distinct from zero days.
        /// </summary>
        public long? AutoNudgeDays { get; set; }

        public bool NotifyOwnerIfOverdue { get; set; }

        public bool NotifyOwnerOnDistribution { get; set; }

        public bool NotifyReceiverOnDistribution { get; set; }

        public string SectionName { get; set; }

        public DateTimeOffset? CreatedAt { get; set; }

        /// <summary>
        /// Serialized JSON text is stored as a plain string; nothing in this class parses or
        /// validates it.
        /// </summary>
        public string OriginalAssignedJson { get; set; }

        public string CompletedByJson { get; set; }

        public DateTimeOffset? CompletedAt { get; set; }

        public int CommentsCount { get; set; }

        [Reference]
        public string QuickWalkId { get; set; }
        [Reference]
        public string StoreVisitId { get; set; }

        public string QuickWalkName { get; set; }

        public string StoreVisitName { get; set; }


        public string LocationName { get; set; }


        public string UniqueGuid { get; set; }


        [Reference]
        public string SectionId { get; set; }

        public string QuestionName { get; set; }

        [Reference]
        public string QuestionId { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public string AssignedUserJson { get; set; }

        public string AssignedRoleJson { get; set; }

        public int? Priority { get; set; }

        public DateTimeOffset? StartDate { get; set; }

        public DateTimeOffset? DueDate { get; set; }

        public string CreatorJson { get; set; }

        public bool IsLocal { get; set; }

        public int ParentTaskStatusInt { get; set; }

        public int? QuickWalkStatusInt { get; set; }

        public bool IsJustReadComments { get; set; }

        /// <summary>
        /// Get-only because Realm owns list properties: callers add or remove ids on the returned
        /// list inside a write transaction instead of assigning a new list.
        /// </summary>
        public IList<string> DeferredActionIds { get; }

        /// <summary>
        /// Stored apart from DeferredActionIds, so nothing in this class keeps it equal to that
        /// list's count.
        /// </summary>
        public int DeferredActionsCount { get; set; }

        [Reference]
        public string ParentTaskId { get; set; }

        public string AttachmentJson { get; set; }


        public int QuickWalkTaskTypeInt { get; set; }


        public bool IsAutoCreated { get; set; }
    }
}
