/*
 * Counts quick walks by state under the short JSON keys draft, submitted and closed; each count is
 * an int, so an absent key deserializes as 0.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.QuickWalks
{
    public class QuickWalkStatisticDto
    {
        [JsonProperty(PropertyName ="draft")]
        public int DraftCount { get; set; }
        [JsonProperty(PropertyName =  "submitted")]
        public int SubmittedCount { get; set; }
        [JsonProperty(PropertyName = "closed")]
        public int ClosedCount { get; set; }
    }
}
