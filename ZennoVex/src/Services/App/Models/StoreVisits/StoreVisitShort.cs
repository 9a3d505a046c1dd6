/*
 * A compact store visit record: location, receiver and conductor details, each given as ids, names
 * and photos. It also holds status text, schedule and conducted dates, private and self-visit
 * flags, the custom form name, percent complete and a score-hiding flag.
 */
using System;
using ZennoVex.Services.App.Models;

namespace ZennoVex.Services.App.Models.StoreVisits
{
    public class StoreVisitShort : Entity
    {
        public long? LocationId { get; set; }
        public string LocationName { get; set; }
        public string LocationShortName { get; set; }
        public long? ReceiverId { get; set; }
        public long? ReceiverRoleId { get; set; }
        public string ReceiverName { get; set; }
        public string ReceiverPhoto { get; set; }
        public long? ConductorId { get; set; }
        public long? ConductorRoleId { get; set; }
        public string ConductorName { get; set; }
        public string ConductorPhoto { get; set; }
        /// <summary>
        /// Status is plain text here, not an enum.
        /// </summary>
        public string Status { get; set; }
        public DateTime? ScheduleDate { get; set; }
        public DateTime? ConductedOn { get; set; }
        public bool IsPrivateVisit { get; set; }
        public bool IsSelfVisit { get; set; }
        public string CustomFormName { get; set; }
        public double? PercentComplete { get; set; }
        public bool IsHideScore { get; set; }

        public long? CreatorId { get; set; }
    }
}
