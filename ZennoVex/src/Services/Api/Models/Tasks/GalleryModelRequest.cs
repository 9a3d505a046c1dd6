/*
 * Carries filter and paging options for a gallery query over a set of location ids.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ZennoVex.Services.Api.Models.Tasks
{
    public class GalleryModelRequest
    {
        /// <summary>
        /// Starting LocationIds as an empty list lets callers add ids without a null check; Take is
        /// set to 0 explicitly, which equals its default.
        /// </summary>
        public GalleryModelRequest()
        {
            LocationIds = new List<long>();
            Take = 0;
        }

        [JsonProperty(PropertyName = "locationIds")]
        public List<long> LocationIds { get; set; }
        [JsonProperty(PropertyName = "includeChild")]
        public bool IncludeChild { get; set; }
        [JsonProperty(PropertyName = "showNotUploaded")]
        public bool ShowNotUploaded { get; set; }
        [JsonProperty(PropertyName = "skip")]
        public int Skip { get; set; }
        [JsonProperty(PropertyName = "take")]
        public int Take { get; set; }

    }
}
