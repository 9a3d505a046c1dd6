/*
 * Reports the outcome of deleting one store visit: its id as a string and a Success flag.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.StoreVisits
{
    public class DeleteStoreVisitDto
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }
        [JsonProperty(PropertyName = "success")]
        public bool Success { get; set; }
    }
}
