using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Common
{
    /// <summary>
    /// Body of a delete of several stored files by key.
    /// </summary>
    public class SelnerioDeleteAttachmentDto
    {
        [JsonProperty(PropertyName = "keys")]
        public List<string> Keys { get; set; }
    }

    /// <summary>
    /// Body of a lookup of the files of several entities of one type.
    /// </summary>
    public class MultipleOwningEntityIdsDto
    {
        [JsonProperty(PropertyName = "entityIds")]
        public string[] EntityIds { get; set; }

        [JsonProperty(PropertyName = "entityType")]
        public string EntityType { get; set; }
    }
}
