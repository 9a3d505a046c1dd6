namespace ZennoVex.Services.Data.Models.Tasks.Requirements
{
    using System;
    using System.Collections.Generic;

    using Realms;

    using ZennoVex.Services.Data.DataSet;

    /// <summary>
    /// Task requirement.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class RequirementData : RealmObject, IDeferrableData
    {
        /// <inheritdoc/>
        [PrimaryKey]
        [Preserve]
        public string Id { get; set; }

        /// <summary>
        /// Requirement name.
        /// </summary>
        [Preserve]
        public string Title { get; set; }

        /// <summary>
        /// Requirement type.
        /// </summary>
        [Preserve]
        public int Type { get; set; }

        /// <summary>
        /// Confirmation of the Requirements value.
        /// </summary>
        [Preserve]
        public string Value { get; set; }

        /// <summary>
        /// Status.
        /// </summary>
        [Preserve]
        public int Status { get; set; }

        /// <summary>
        /// Attachment files (images,videos etc.).
        /// </summary>
        [Preserve]
        public string FilesJson { get; set; }

        /// <summary>
        /// The validation comment.
        /// </summary>
        [Preserve]
        public string Comment { get; set; }

        /// <summary>
        /// Updated date.
        /// </summary>
        [Preserve]
        public DateTimeOffset? UpdatedAt { get; set; }

        /// <summary>
        /// The task id reference.
        /// </summary>
        [Reference(null)]
        [Preserve]
        public string TaskId { get; set; }

        /// <summary>
        /// Gets a value indicating whether if the requirement is optional.
        /// </summary>
        [Preserve]
        public bool IsOptional { get; set; }

        /// <inheritdoc/>
        [Preserve]
        public bool IsLocal { get; set; }

        /// <summary>
        /// Realm owns this list, so the property is get-only. Change its contents inside a write
        /// transaction rather than replacing it. It holds the ids of queued actions for this
        /// requirement that still have to be sent to the server.
        /// </summary>
        [Preserve]
        public IList<string> DeferredActionIds { get; }

        /// <summary>
        /// Nothing in this class ties this value to DeferredActionIds. Any write that changes the
        /// list must also set this count, or the stored number of pending actions will drift from
        /// the real list.
        /// </summary>
        [Preserve]
        public int DeferredActionsCount { get; set; }
    }
}
