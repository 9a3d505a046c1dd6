/*
 * Comment data that also acts as an attachments owner and a deferrable entity. It carries
 * attachments, notification flags, annotation text and a list of pending deferred action ids.
 */
using System;
using System.Collections.Generic;

namespace ZennoVex.Services.App.Models.Common
{
    public class Comment : IDeferrableEntity, IAttachmentsOwner
    {
        public User Creator { get; set; }
        public DateTime? CreatedAt { get; set; }
        public string Text { get; set; }
        public string DistributedTaskComment { get; set; }
        public IList<Attachment> Attachments { get; set; }
        public string Field { get; set; }
        /// <summary>
        /// Comments start as public unless a caller clears this flag.
        /// </summary>
        public bool IsPublicComment { get; set; } = true;
        public string UniqueGuid { get; set; }
        /// <summary>
        /// The owner title is the comment text itself, so it follows Text and is null when Text is
        /// null.
        /// </summary>
        public string Title => Text;
        public string ContainerEntityId { get; set; }
        public bool SendToAllMembers { get; set; }
        public bool NotifyAll { get; set; }
        public string OwningEntityId { get; set; }
        public CommentType Type { get; set; }
        public string GroupId { get; set; }
        public string Id { get; set; }
        public bool IsLocal { get; set; }
        public IList<string> DeferredActionIds { get; set; } = new List<string>();
        /// <summary>
        /// Yields 0 when the list has been set to null; the list starts empty.
        /// </summary>
        public int DeferredActionsCount => DeferredActionIds?.Count ?? 0;

        public string ActionDataTitle { get; set; }
        public string ActionDataInfo { get; set; }
        public string ActionDataAdditionalInfo { get; set; }

        public string Annotation { get; set; }
    }
}
