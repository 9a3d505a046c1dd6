/*
 * Holds one ticket comment as read from JSON: the author as a Common UserDto, attachments through
 * the AttachmentModel alias, visibility and notify-all flags, and the text.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using AttachmentModel = ZennoVex.Services.Api.Models.ZennoVexApiModelsAttachmentModel;
using ZennoVex.Services.Api.Models.Common;

namespace ZennoVex.Services.Api.Models.Tickets.Extended
{
    public class TicketCommentDto
    {
        [JsonProperty(PropertyName = "user")]
        public UserDto User { get; set; }

        [JsonProperty(PropertyName = "createdAt")]
        public DateTime? CreatedAt { get; set; }

        /// <summary>
        /// Typed as object, so the JSON value is kept without conversion to a date and callers must
        /// check its runtime type; CreatedAt is the typed form.
        /// </summary>
        [JsonProperty(PropertyName = "createdDate")]
        public object CreatedDate { get; set; }

        [JsonProperty(PropertyName = "attachments")]
        public IList<AttachmentModel> Attachments { get; set; }

        /// <summary>
        /// IsPublicComment and SendToAllMembers are non-nullable, so an absent key reads as false.
        /// </summary>
        [JsonProperty(PropertyName = "isPublicComment")]
        public bool IsPublicComment { get; set; }

        [JsonProperty(PropertyName = "sendToAllMembers")]
        public bool SendToAllMembers { get; set; }

        [JsonProperty(PropertyName = "text")]
        public string Text { get; set; }
    }
}
