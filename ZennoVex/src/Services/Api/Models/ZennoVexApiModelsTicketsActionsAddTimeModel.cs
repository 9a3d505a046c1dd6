/*
 * Carries a request that logs added time against one or more tickets, along with an optional
 * comment, an attachments string and a public-comment flag.
 */
using System.Collections.Generic;

namespace ZennoVex.Services.Api.Models
{
    public class ZennoVexApiModelsTicketsActionsAddTimeModel
    {
        public ZennoVexApiModelsTicketsActionsAddTimeModel()
        {
        }

        /// <summary>
        /// The ticket list is stored by reference, so later changes to the caller's list show up
        /// here.
        /// </summary>
        public ZennoVexApiModelsTicketsActionsAddTimeModel(IList<long?> ticketIds = default, string comment = default, string attachments = default, bool? isPublicComment = default, int? addedTime = default)
        {
            TicketIds = ticketIds;
            Comment = comment;
            Attachments = attachments;
            IsPublicComment = isPublicComment;
            AddedTime = addedTime;
        }

        /// <summary>
        /// TicketIds is IList&lt;long?&gt;, so both the list and each id in it may be null.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "ticketIds")]
        public IList<long?> TicketIds { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "comment")]
        public string Comment { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "attachments")]
        public string Attachments { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "isPublicComment")]
        public bool? IsPublicComment { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "addedTime")]
        public int? AddedTime { get; set; }
    }
}
