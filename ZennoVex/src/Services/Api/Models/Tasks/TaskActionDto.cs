using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Tasks
{
    /// <summary>
    /// Body sent with a task complete or decline action.
    /// </summary>
    public class TaskActionDto
    {
        /// <summary>
        /// Gets or sets a comment for task complete or decline action.
        /// </summary>
        [JsonProperty(PropertyName = "comment")]
        public string Comment { get; set; }


        /// <summary>
        /// Gets or sets a attachments for task complete or decline action.
        /// </summary>
        [JsonProperty(PropertyName = "attachments")]
        public string Attachments { get; set; }

        /// <summary>
        /// Gets or sets notification
        /// </summary> 
        [JsonProperty(PropertyName = "notifyUsers")]
        public bool IsNotifyUsers { get; set; }
    }
}
