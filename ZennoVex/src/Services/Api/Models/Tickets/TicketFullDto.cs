/*
 * Bundles one TicketDto with its custom fields, history, comments, attachments and followers from
 * a single response. Each list is null, not empty, when its key is absent.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.Api.Models.CustomForm;
using ZennoVex.Services.Api.Models.Tickets.Extended;

namespace ZennoVex.Services.Api.Models.Tickets
{
    public class TicketFullDto
    {
        /// <summary>
        /// Three states: null when absent, otherwise true or false.
        /// </summary>
        [JsonProperty(PropertyName = "all")]
        public bool? All { get; set; }

        [JsonProperty(PropertyName = "ticket")]
        public TicketDto Ticket { get; set; }

        [JsonProperty(PropertyName = "customFields")]
        public IList<BaseCustomFieldValueDto> CustomFields { get; set; }

        [JsonProperty(PropertyName = "customFormGuid")]
        public string CustomFormGuid { get; set; }

        [JsonProperty(PropertyName = "history")]
        public IList<TicketHistoryDto> History { get; set; }

        /// <summary>
        /// Typed as object, so Newtonsoft fills each element with a JToken, such as a JObject or
        /// JValue, which callers must inspect themselves.
        /// </summary>
        [JsonProperty(PropertyName = "merged")]
        public IList<object> Merged { get; set; }

        [JsonProperty(PropertyName = "comments")]
        public IList<TicketCommentDto> Comments { get; set; }

        [JsonProperty(PropertyName = "attachments")]
        public IList<ZennoVexApiModelsAttachmentModel> Attachments { get; set; }

        [JsonProperty(PropertyName = "followers")]
        public IList<UserDto> Followers { get; set; }
    }
}
