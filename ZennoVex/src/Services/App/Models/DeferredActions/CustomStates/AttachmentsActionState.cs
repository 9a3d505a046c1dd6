/*
 * State kept by a deferred action about attachments: the attachment list, their type and owner,
 * and the OnlyRemote and Replace flags.
 */
using System;
using System.Collections.Generic;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.App.Models.DeferredActions.CustomStates
{
    public class AttachmentsActionState : DeferrableEntity
    {
        public IList<Attachment> Attachments { get; set; }
        public AttachmentType AttachmentType { get; set; }
        public string Type { get; set; }
        public AttachmentOwner Owner { get; set; }
        public bool OnlyRemote { get; set; }
        public bool Replace { get; set; }
    }
}
