/*
 * Request body for creating a ticket. It bundles the subject and description, the chosen location,
 * support group, category, requester and priority ids, an attachments string, the custom form
 * answers and a string guid.
 */
using Newtonsoft.Json;
using ZennoVex.Services.Api.Models.CustomForm;

namespace ZennoVex.Services.Api.Models.Tickets.NewTicket
{
    public class NewTicketDto
    {
        [JsonProperty(PropertyName = "subject")]
        public string Subject { set; get; }

        [JsonProperty(PropertyName = "description")]
        public string Description { set; get; }

        /// <summary>
        /// The selected ids are non-nullable longs, so one left unset is sent as 0 and a missing
        /// key reads back as 0.
        /// </summary>
        [JsonProperty(PropertyName = "selectedLocationId")]
        public long SelectedLocationId { set; get; }
        
        [JsonProperty(PropertyName = "selectedSupportGroupId")]
        public long SelectedSupportGroupId { set; get; }

        [JsonProperty(PropertyName = "selectedCategoryId")]
        public long SelectedCategoryId { set; get; }

        /// <summary>
        /// The property is spelled Requester while the JSON key is selectedRequestorId, and the
        /// attribute decides the name on the wire.
        /// </summary>
        [JsonProperty(PropertyName = "selectedRequestorId")]
        public long SelectedRequesterId { set; get; }

        [JsonProperty(PropertyName = "selectedPriority")]
        public long SelectedPriority { set; get; }

        [JsonProperty(PropertyName = "attachments")]
        public string Attachments { get; set; }

        [JsonProperty(PropertyName = "customFormResponse")]
        public CustomFormAnswersDto CustomFormResponse { get; set; }

        [JsonProperty(PropertyName = "uniqueGuid")]
        public string UniqueGuid { set; get; }
    }
}
