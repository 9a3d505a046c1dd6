/*
 * Carries a help request's subject and question text under the JSON keys subject and question.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Tasks
{
    public class RequestHelpModel
    {
        [JsonProperty(PropertyName = "subject")]
        public string Subject { get; set; }

        [JsonProperty(PropertyName = "question")]
        public string Question { get; set; }
    }
}
