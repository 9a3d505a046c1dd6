using Newtonsoft.Json;
using ZennoVex.Services.Api.Models.TaskView;
namespace ZennoVex.Services.Api.Models.MobileDashboard
{
    /// <summary>
    /// A dashboard board. Its type and order come from the server as plain ints.
    /// </summary>
    public class BoardDto
    {
        /// <summary>
        /// Board Type
        /// </summary>
        [JsonProperty(PropertyName = "type")]
        public int BoardType { get; set; }

        /// <summary>
        /// Board Sort Order
        /// </summary>
        [JsonProperty(PropertyName = "sortOrder")]
        public int SortOrder { get; set; }

        /// <summary>
        /// Task View Dto
        /// </summary>
        [JsonProperty(PropertyName = "taskView")]
        public TaskViewDto TaskView { get; set; }
    }
}
