/*
 * Adds a priority string to the comment, attachments and isPublicComment fields inherited from
 * TicketActionCommentDto.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Tickets.TicketAction
{
    public class TicketChangePriorityDto : TicketActionCommentDto
    {
        [JsonProperty(PropertyName = "priority")]
        public string Priority { get; set; }
    }
}
