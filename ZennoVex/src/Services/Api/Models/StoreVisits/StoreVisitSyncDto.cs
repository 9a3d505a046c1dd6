/*
 * Carries one batch of short store visit rows, the ids of all visits, and a LastUpdateDate kept as
 * a string, so this class does no date parsing of its own.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.StoreVisits
{
    public class StoreVisitSyncDto
    {
        [JsonProperty(PropertyName = "storeVisits")]
        public List<StoreVisitShortDto> StoreVisits { get; set; }

        [JsonProperty(PropertyName = "allStoreVisitIds")]
        public List<string> AllStoreVisitIds { get; set; }

        [JsonProperty(PropertyName = "lastUpdateDate")]
        public string LastUpdateDate { get; set; }
    }
}
