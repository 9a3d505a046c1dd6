/*
 * Search body with text and an inspection id; an unset InspectionId is still sent, as 0.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.UseBy
{
    public class SearchRequest
    {
        [JsonProperty(PropertyName = "searchText")]
        public string SearchText { get; set; }

        [JsonProperty(PropertyName = "inspectionId")]
        public long InspectionId { get; set; }
    }
}
