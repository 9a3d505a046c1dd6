/*
 * Carries the source and target entity types and ids for an attachment copy, with a delete-source
 * flag.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Common
{
    public class CopyAttachmentsModel
    {
        [JsonProperty(PropertyName = "fromEntityType")]
        public string FromEntityType { get; set; }

        [JsonProperty(PropertyName = "toEntityType")]
        public string ToEntityType { get; set; }

        [JsonProperty(PropertyName = "fromEntityId")]
        public string FromEntityId { get; set; }

        [JsonProperty(PropertyName = "toEntityId")]
        public string ToEntityId { get; set; }

        /// <summary>
        /// Starts as true, so omitting "deleteSource" from incoming JSON keeps it true, the reverse
        /// of AttachmentCopyDto's default.
        /// </summary>
        [JsonProperty(PropertyName = "deleteSource")]
        public bool DeleteSource { get; set; } = true;
    }
}
