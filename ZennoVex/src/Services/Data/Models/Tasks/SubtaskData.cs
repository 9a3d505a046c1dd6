namespace ZennoVex.Services.Data.Models.Tasks
{
    using Realms;
    using System;
    using System.Collections.Generic;

    using ZennoVex.Services.Data.DataSet;

    /// <summary>
    /// Task subtask.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class SubtaskData : RealmObject, IDeferrableData
    {
        /// <inheritdoc/>
        [PrimaryKey]
        [Preserve]
        public string Id { get; set; }

        /// <summary>
        /// The subtask title.
        /// </summary>
        [Preserve]
        public string Title { get; set; }

        /// <summary>
        /// The subtask description.
        /// </summary>
        [Preserve]
        public string Description { get; set; }

        /// <summary>
        /// List of the assigned users.
        /// </summary>
        [Preserve]
        public string AssignedToJson { get; set; }

        /// <summary>
        /// List of the assigned roles.
        /// </summary>
        [Preserve]
        public string RoleJson { get; set; }

        /// <summary>
        /// Priority key.
        /// </summary>
        [Preserve]
        public string Priority { get; set; }

        /// <summary>
        /// Start date.
        /// </summary>
        [Preserve]
        public DateTimeOffset? StartDate { get; set; }

        /// <summary>
        /// Due date.
        /// </summary>
        [Preserve]
        public DateTimeOffset? DueDate { get; set; }

        /// <summary>
        /// Detail.
        /// </summary>
        [Preserve]
        public string DetailText { get; set; }

        /// <summary>
        /// Estimated work effort.
        /// </summary>
        [Preserve]
        public int EstWorkEffort { get; set; }

        /// <summary>
        /// Whether the subtask can be modified.
        /// </summary>
        [Preserve]
        public bool IsCanBeModified { get; set; }

        /// <summary>
        /// Subtask status.
        /// </summary>
        [Preserve]
        public string Status { get; set; }

        /// <summary>
        /// The task id reference.
        /// </summary>
        [Reference(null)]
        [Preserve]
        public string TaskId { get; set; }

        /// <summary>
        /// The order index of the subtask within a task.
        /// </summary>
        [Preserve]
        public int OrderIndex { get; set; }

        /// <inheritdoc/>
        [Preserve]
        public bool IsLocal { get; set; }

        /// <summary>
        /// Realm manages this list itself, so it has no setter. Add and remove ids on the existing
        /// instance inside a write transaction instead of assigning a new list. Each entry names a
        /// queued action that still has to be sent to the server for this subtask.
        /// </summary>
        [Preserve]
        public IList<string> DeferredActionIds { get; }

        /// <summary>
        /// Stored apart from DeferredActionIds and never derived from it here, so every code path
        /// that adds or removes an id has to update this value in the same write. Otherwise the two
        /// disagree. For example, two ids with a count of 1 would report the wrong number of
        /// pending actions.
        /// </summary>
        [Preserve]
        public int DeferredActionsCount { get; set; }
    }
}
