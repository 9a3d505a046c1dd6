/*
 * Carries the data read before creating a ticket: support groups and locations, a help string,
 * whether the user is a requester, the selected requester as a string, and recent tickets.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using ZennoVex.Services.Api.Models.Common;

namespace ZennoVex.Services.Api.Models.Tickets.NewTicket
{
    public class NewTicketSupportDataDto
    {
        [JsonProperty(PropertyName = "supportGroups")]
        public IList<SupportGroupDto> SupportGroups { get; set; }

        [JsonProperty(PropertyName = "helpInfo")]
        public string HelpInfo { get; set; }

        /// <summary>
        /// Non-nullable, so a missing key reads as false.
        /// </summary>
        [JsonProperty(PropertyName = "isRequestor")]
        public bool IsRequestor { get; set; }

        [JsonProperty(PropertyName = "selectedRequestor")]
        public string SelectedRequestor { get; set; }

        [JsonProperty(PropertyName = "locations")]
        public IList<LocationDto> Locations { get; set; }

        /// <summary>
        /// Each entry stays untyped, with JSON objects becoming JObject, so callers must inspect
        /// entries before use.
        /// </summary>
        [JsonProperty(PropertyName = "recentTickets")]
        public IList<object> RecentTickets { get; set; }
    }
}
