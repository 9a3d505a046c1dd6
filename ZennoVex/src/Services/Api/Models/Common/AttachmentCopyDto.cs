/*
 * Carries the request body for copying attachments between two entities, each named by a type
 * string and an id string, plus a flag for removing the source copies.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Common
{
    public class AttachmentCopyDto
    {
        [JsonProperty(PropertyName = "fromEntityType")]
        public string FromEntityType { get; set; } = null!;

        [JsonProperty(PropertyName = "toEntityType")]
        public string ToEntityType { get; set; } = null!;

        [JsonProperty(PropertyName = "fromEntityId")]
        public string FromEntityId { get; set; } = null!;

        [JsonProperty(PropertyName = "toEntityId")]
        public string ToEntityId { get; set; } = null!;

        /// <summary>
        /// Defaults to false, so a payload without "deleteSource" leaves it false.
        /// CopyAttachmentsModel uses the same keys but defaults this flag to true.
        /// </summary>
        [JsonProperty(PropertyName = "deleteSource")]
        public bool DeleteSource { get; set; }
    }
}
