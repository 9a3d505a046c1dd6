/*
 * Holds the location, mode, last update date and paging values of a quick walk synchronization
 * request, each bound to a JSON key spelled exactly as its property.
 */
using Newtonsoft.Json;
using System;

namespace ZennoVex.Services.Api.Models.QuickWalks
{
    public class QuickWalksSynchronizationRequestDto
    {
        [JsonProperty(PropertyName = "LocationId")]
        public long? LocationId { get; set; }

        [JsonProperty(PropertyName = "Mode")]
        public string Mode { get; set; }

        [JsonProperty(PropertyName = "LastUpdateDate")]
        public DateTime? LastUpdateDate { get; set; }

        /// <summary>
        /// Take and Skip are non-nullable, so a request that omits them arrives with 0.
        /// </summary>
        [JsonProperty(PropertyName = "Take")]
        public int Take { get; set; }

        [JsonProperty(PropertyName = "Skip")]
        public int Skip { get; set; }
    }
}
