/*
 * Describes one available ticket action as a url string plus a method string; both stay null when
 * their keys are absent.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Tickets.TicketAction
{
    public class TicketActionDescriptionDto
    {
        [JsonProperty(PropertyName = "url")]
        public string Url { get; set; }

        [JsonProperty(PropertyName = "method")]
        public string Method { get; set; }
    }
}
