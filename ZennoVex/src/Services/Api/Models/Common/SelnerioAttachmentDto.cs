/*
 * Maps the attachments service JSON for one stored file: its name, type, links, owner and creation
 * time.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Common
{
    /// <summary>
    /// A file stored by the attachments service, with the entity that owns it.
    /// </summary>
    public class SelnerioAttachmentDto
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "fileName")]
        public string FileName { get; set; }

        [JsonProperty(PropertyName = "contentType")]
        public string ContentType { get; set; }

        /// <summary>
        /// The full-size file link; ThumbnailUrl below points to the small preview.
        /// </summary>
        [JsonProperty(PropertyName = "url")]
        public string Url { get; set; }

        [JsonProperty(PropertyName = "thumbnailUrl")]
        public string ThumbnailUrl { get; set; }

        /// <summary>
        /// OwningEntity and OwningEntityId together identify the record the file belongs to.
        /// </summary>
        [JsonProperty(PropertyName = "owningEntity")]
        public string OwningEntity { get; set; }

        [JsonProperty(PropertyName = "owningEntityId")]
        public string OwningEntityId { get; set; }

        /// <summary>
        /// The JSON name is createdAt; it stays null when the service sends no time.
        /// </summary>
        [JsonProperty(PropertyName = "createdAt")]
        public System.DateTime? CreationTime { get; set; }
    }
}
