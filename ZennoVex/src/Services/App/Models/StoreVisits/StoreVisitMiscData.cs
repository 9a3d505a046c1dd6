/*
 * Groups the attachments and comments that belong to one store visit, linked to it by the visit's
 * id as a string.
 */
using System.Collections.Generic;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.App.Models.StoreVisits
{
    public class StoreVisitMiscData
    {
        public string StoreVisitId { get; set; }
        public IEnumerable<Attachment> Attachments { get; set; }
        public IEnumerable<Comment> Comments { get; set; }
    }
}
