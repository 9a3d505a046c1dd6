/*
 * Describes one ticket history entry as read from JSON: the acting user, attachments, a nullable
 * creation time, several separate text fields, and the action as a string.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using AttachmentModel = ZennoVex.Services.Api.Models.ZennoVexApiModelsAttachmentModel;
using ZennoVex.Services.Api.Models.Common;

namespace ZennoVex.Services.Api.Models.Tickets.Extended
{
    public class TicketHistoryDto
    {
        [JsonProperty(PropertyName = "user")]
        public UserDto User { get; set; }

        [JsonProperty(PropertyName = "attachments")]
        public IList<AttachmentModel> Attachments { get; set; }

        [JsonProperty(PropertyName = "createdAt")]
        public DateTime? CreatedAt { get; set; }

        [JsonProperty(PropertyName = "text")]
        public string Text { get; set; }

        /// <summary>
        /// Text, ActivityText, SummaryText and TimeLogText are independent keys, and any of them is
        /// null when the JSON omits it, so display code must check each one.
        /// </summary>
        [JsonProperty(PropertyName = "activityText")]
        public string ActivityText { get; set; }

        [JsonProperty(PropertyName = "summaryText")]
        public string SummaryText { get; set; }
        [JsonProperty(PropertyName = "timeLogText")]
        public string TimeLogText { get; set; }
        /// <summary>
        /// A string rather than an enum, so an unexpected action value still deserializes.
        /// </summary>
        [JsonProperty(PropertyName = "ticketAction")]
        public string TicketAction { get; set; }
    }
}
