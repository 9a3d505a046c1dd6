/*
 * Outgoing comment payload in which Attachments is a single string rather than a list.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Tickets.Extended
{
    public class TicketCommentSubmissionDto
    {
        /// <summary>
        /// The empty-string default means an unset comment serializes as "" rather than null.
        /// </summary>
        [JsonProperty(PropertyName = "comment")]
        public string Comment { set; get; } = "";

        [JsonProperty(PropertyName = "attachments")]
        public string Attachments { set; get; }

        [JsonProperty(PropertyName = "isPublicComment")]
        public bool IsPublicComment { set; get; }

        [JsonProperty(PropertyName = "sendToAllMembers")]
        public bool SendToAllMembers { set; get; }
    }
}
