/*
 * Adds a nullable requestorId, spelled with -or, to the fields inherited from
 * TicketActionCommentDto.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Tickets.TicketAction
{
    public class TicketChangeRequestorDto : TicketActionCommentDto
    {
        [JsonProperty(PropertyName = "requestorId")]
        public long? RequestorId { get; set; }
    }
}
