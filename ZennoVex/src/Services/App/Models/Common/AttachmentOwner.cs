/*
 * Standalone copy of an IAttachmentsOwner's id, guid, title and container id, all settable after
 * construction.
 */
namespace ZennoVex.Services.App.Models.Common
{
    public class AttachmentOwner : IAttachmentsOwner
    {
        public AttachmentOwner()
        {
        }

        /// <summary>
        /// Copies the four values once, so later changes to owner are not seen; a null owner throws
        /// NullReferenceException.
        /// </summary>
        public AttachmentOwner(IAttachmentsOwner owner)
        {
            Id = owner.Id;
            UniqueGuid = owner.UniqueGuid;
            Title = owner.Title;
            ContainerEntityId = owner.ContainerEntityId;
        }

        public string Id { get; set; }

        public string UniqueGuid { get; set; }

        public string Title { get; set; }

        public string ContainerEntityId { get; set; }
    }
}
