/*
 * Adds a nullable agentId to the inherited comment fields; null serializes as null with default
 * settings.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Tickets.TicketAction
{
    public class TicketChangeAgentDto : TicketActionCommentDto
    {
        [JsonProperty(PropertyName = "agentId")]
        public long? AgentId { get; set; }
    }
}
