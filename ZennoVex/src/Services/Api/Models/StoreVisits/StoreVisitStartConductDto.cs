/*
 * Sends a store visit's identifier under the JSON key id, held in the string property Guid.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.StoreVisits
{
    public class StoreVisitStartConductDto
    {
        [JsonProperty(PropertyName = "id")]
        public string Guid { get; set; }
    }
}
