/*
 * Returns a set of store visit details; Count is read from totalCount, and nothing here ties it to
 * the length of Items.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.StoreVisits
{
    public class StoreVisitsAllDto
    {
        [JsonProperty(PropertyName = "items")]
        public IList<StoreVisitDetailsDto> Items { get; set; }

        [JsonProperty(PropertyName = "totalCount")]
        public int Count { get; set; }
    }
}
