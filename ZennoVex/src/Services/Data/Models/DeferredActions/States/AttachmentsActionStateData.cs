/*
 * Stores, as a Realm object keyed by Id, the state of a deferred action on attachments. It holds
 * the attachment list, two type fields, the owner as JSON, three flags, and a list of deferred
 * action ids with a separate count.
 */
using System.Collections.Generic;
using Realms;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.Common;

namespace ZennoVex.Services.Data.Models.DeferredActions.States
{
    [Realms.Preserve(AllMembers = true)]
    public class AttachmentsActionStateData : RealmObject, IDeferrableData
    {
        [Preserve]
        [PrimaryKey]
        public string Id {
            get;
            set;
        }

        /// <summary>
        /// Realm collection properties are getter-only; Realm supplies the list, and items are
        /// added or removed within a write transaction.
        /// </summary>
        [Preserve]
        public IList<AttachmentData> Attachments { get; }

        [Preserve]
        public int AttachmentType
        {
            get;
            set;
        }

        [Preserve]
        public string Type
        {
            get;
            set;
        }

        [Preserve]
        public string OwnerJson
        {
            get;
            set;
        }

        [Preserve]
        public bool OnlyRemote
        {
            get;
            set;
        }

        [Preserve]
        public bool Replace
        {
            get;
            set;
        }

        [Preserve]
        public bool IsLocal
        {
            get;
            set;
        }

        /// <summary>
        /// DeferredActionsCount is a stored int that nothing here ties to this list's size.
        /// </summary>
        [Preserve]
        public IList<string> DeferredActionIds { get; }

        [Preserve]
        public int DeferredActionsCount
        {
            get;
            set;
        }
    }
}
