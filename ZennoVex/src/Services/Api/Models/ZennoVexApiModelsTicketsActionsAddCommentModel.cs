/*
 * Holds the body of an add-comment request as JSON; with no declared constructor, it is built
 * through the implicit parameterless one and property setters.
 */
namespace ZennoVex.Services.Api.Models
{
    public class ZennoVexApiModelsTicketsActionsAddCommentModel
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        /// <summary>
        /// Comment starts as an empty string rather than null, so it is never null unless assigned
        /// null; every other property starts null.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "comment")]
        public string Comment { get; set; } = "";

        [Newtonsoft.Json.JsonProperty(PropertyName = "attachments")]
        public string Attachments { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "isPublicComment")]
        public bool? IsPublicComment { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "sendToAllMembers")]
        public bool? SendToAllMembers { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "fromTaskId")]
        public long? FromTaskId { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "notifyAll")]
        public bool? NotifyAll { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "uniqueGuid")]
        public string UniqueGuid { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "hasAttachments")]
        public bool? HasAttachments { get; set; }
    }
}
