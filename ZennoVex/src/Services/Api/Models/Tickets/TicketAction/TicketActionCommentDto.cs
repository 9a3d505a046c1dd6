/*
 * Shared body for ticket actions: comment text, an attachments string and an optional public flag,
 * which the TicketChange*Dto types inherit.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Tickets.TicketAction
{
    public class TicketActionCommentDto
    {
        [JsonProperty(PropertyName = "comment")]
        public string Comment { get; set; }

        [JsonProperty(PropertyName = "attachments")]
        public string Attachments { get; set; }

        [JsonProperty(PropertyName = "isPublicComment")]
        public bool? IsPublicComment { get; set; }
    }
}
