/*
 * Represents one entry in a task's history as JSON: who created it and when, its text, a separate
 * distributed-task comment, attached files and a unique GUID string. Instances are built either
 * empty or through the all-optional constructor, which copies each argument into its property
 * unchanged.
 */
using System;
using System.Collections.Generic;

namespace ZennoVex.Services.Api.Models
{
    public class ZennoVexApiModelsTasksTaskHistoryModel
    {
        public ZennoVexApiModelsTasksTaskHistoryModel()
        {
        }

        public ZennoVexApiModelsTasksTaskHistoryModel(long? id = default, ZennoVexApiModelsCommonUserModel creator = default, DateTime? createdAt = default, string text = default, string distributedTaskComment = default, IList<ZennoVexApiModelsAttachmentModel> attachments = default, string uniqueGuid = default)
        {
            Id = id;
            Creator = creator;
            CreatedAt = createdAt;
            Text = text;
            DistributedTaskComment = distributedTaskComment;
            Attachments = attachments;
            UniqueGuid = uniqueGuid;
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "creator")]
        public ZennoVexApiModelsCommonUserModel Creator { get; set; }

        /// <summary>
        /// CreatedAt is a DateTime?, not the SharedDateDto used by the task view item model.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "createdAt")]
        public DateTime? CreatedAt { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "text")]
        public string Text { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "distributedTaskComment")]
        public string DistributedTaskComment { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "attachments")]
        public IList<ZennoVexApiModelsAttachmentModel> Attachments { get; set; }
        /// <summary>
        /// Field has no constructor parameter, so it stays null unless it is set afterwards or read
        /// from JSON.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "field")]
        public string Field { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "uniqueGuid")]
        public string UniqueGuid { get; set; }
    }
}
