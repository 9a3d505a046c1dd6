/*
 * Adds a nullable supportGroupId to the comment, attachments and isPublicComment fields inherited
 * from TicketActionCommentDto.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Tickets.TicketAction
{
    public class TicketChangeSupportGroupDto : TicketActionCommentDto
    {
        [JsonProperty(PropertyName = "supportGroupId")]
        public long? SupportGroupId { get; set; }
    }
}
