/*
 * Names a requirement file to delete by its file name and requirement id, both carried as strings.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Tasks
{
    public class RequirementFileDeletingRequest
    {
        [JsonProperty(PropertyName = "fileName")]
        public string FileName { get; set; }

        [JsonProperty(PropertyName = "reqId")]
        public string ReqId { get; set; }
    }
}
