using Newtonsoft.Json;
using System.Collections.Generic;
using ZennoVex.Services.Api.Models.Common;

namespace ZennoVex.Services.Api.Models
{
    /// <summary>
    /// Request body for one action on many tasks. Besides explicit ids it carries the list's filter
    /// and sort fields, which the service can use when AllSelected is true.
    /// </summary>
    public class TasksBulkActionModel
    {
        /// <summary>
        /// Gets or Sets AllSelected
        /// </summary>
        [JsonProperty(PropertyName = "allSelected")]
        public bool? AllSelected { get; set; }

        /// <summary>
        /// Gets or Sets TaskType
        /// </summary>
        [JsonProperty(PropertyName = "taskType")]
        public string TaskType { get; set; }

        /// <summary>
        /// Gets or Sets PredistrTaskIds
        /// </summary>
        [JsonProperty(PropertyName = "PredistrTaskIds")]
        public IList<long> PredistrTaskIds { get; set; }

        /// <summary>
        /// Gets or Sets TaskIds
        /// </summary>
        [JsonProperty(PropertyName = "taskIds")]
        public IList<long> TaskIds { get; set; }

        /// <summary>
        /// Gets or Sets Status
        /// </summary>
        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }

        /// <summary>
        /// Gets or Sets SelectedCreator
        /// </summary>
        [JsonProperty(PropertyName = "selectedCreator")]
        public long? SelectedCreator { get; set; }

        /// <summary>
        /// Gets or Sets SearchTerm
        /// </summary>
        [JsonProperty(PropertyName = "searchTerm")]
        public string SearchTerm { get; set; }

        /// <summary>
        /// Gets or Sets OrderBy
        /// </summary>
        [JsonProperty(PropertyName = "orderBy")]
        public string OrderBy { get; set; }

        /// <summary>
        /// Gets or Sets IsDesc
        /// </summary>
        [JsonProperty(PropertyName = "isDesc")]
        public bool? IsDesc { get; set; }

        /// <summary>
        /// Gets or Sets TemplateCategory
        /// </summary>
        [JsonProperty(PropertyName = "templateCategory")]
        public long? TemplateCategory { get; set; }

        /// <summary>
        /// Gets or Sets LocationId
        /// </summary>
        [JsonProperty(PropertyName = "locationId")]
        public long? LocationId { get; set; }

        /// <summary>
        /// Gets or Sets Comment
        /// </summary>
        [JsonProperty(PropertyName = "comment")]
        public string Comment { get; set; }

        /// <summary>
        /// Gets or Sets Attachments
        /// </summary>
        [JsonProperty(PropertyName = "attachments")]
        public string Attachments { get; set; }

        /// <summary>
        /// Gets or Sets UserId
        /// </summary>
        [JsonProperty(PropertyName = "userId")]
        public long? UserId { get; set; }

        /// <summary>
        /// Gets or Sets DueDate
        /// </summary>
        [JsonProperty(PropertyName = "dueDate")]
        public SharedDateDto DueDate { get; set; }

        /// <summary>
        /// Gets or Sets ReceiverId
        /// </summary>
        [JsonProperty(PropertyName = "receiverId")]
        public long? ReceiverId { get; set; }

        /// <summary>
        /// Gets or Sets UserName
        /// </summary>
        [JsonProperty(PropertyName = "userName")]
        public string UserName { get; set; }
    }
}
