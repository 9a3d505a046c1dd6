/*
 * Carries only a success flag read from the JSON key "success".
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Tasks.StoreVisitTasks
{
    public class StoreVisitLinkDto
    {
        [JsonProperty(PropertyName = "success")]
        public bool Success { get; set; }
    }
}
