/*
 * Holds a ticket draft as a subject, description, selected location, support group, category,
 * requester and priority ids, attachments and a custom form response, and implements
 * IAttachmentsOwner.
 */
using System.Collections.Generic;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.CustomForms;

namespace ZennoVex.Services.App.Models.Tickets
{
    public class TicketTemplate : IAttachmentsOwner
    {
        public string Subject { get; set; }

        public string Description { get; set; }

        public long SelectedLocationId { get; set; }

        public long SelectedSupportGroupId { get; set; }

        public long SelectedCategoryId { get; set; }

        public long SelectedRequesterId { get; set; }

        /// <summary>
        /// Priority is held here as a long, not as a TicketPriority.
        /// </summary>
        public long SelectedPriority { get; set; }

        public IList<Attachment> Attachments { get; set; }

        public CustomForm CustomFormResponse { get; set; }

        public string UniqueGuid { get; set; }

        /// <summary>
        /// Title reads Subject, so the attachments owner sees the subject as its title.
        /// </summary>
        public string Title => Subject;

        public string ContainerEntityId { get; set; }

        public string Id { get; set; }
    }
}
