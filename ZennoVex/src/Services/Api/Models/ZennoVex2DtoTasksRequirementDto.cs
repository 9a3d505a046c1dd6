using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models
{
    /// <summary>
    /// Requirements
    /// </summary>
    public class ZennoVex2DtoTasksRequirementDto
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ZennoVex2DtoTasksRequirementDto" />
        /// class.
        /// </summary>
        public ZennoVex2DtoTasksRequirementDto()
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ZennoVex2DtoTasksRequirementDto" />
        /// class.
        /// </summary>
        /// <param name="customFormGuid">
        /// Form Response Guid
        /// </param>
        /// <param name="customFormCompletedAt">
        /// Date time when custom form was
        /// completed
        /// </param>
        public ZennoVex2DtoTasksRequirementDto(long? id = default(long?), string title = default(string), string type = default(string), string status = default(string), string customFormGuid = default(string), IList<ZennoVexCommonAttachmentsAttachmentDto> files = default(IList<ZennoVexCommonAttachmentsAttachmentDto>), string comment = default(string), int? addedTime = default(int?), DateTime? customFormCompletedAt = default(DateTime?), DateTime? completedAt = default(DateTime?))
        {
            // All fields may be null; Type and Status are unchecked strings.
            Id = id;
            Title = title;
            Type = type;
            Status = status;
            // CustomFormGuid is kept as a string, not a Guid, so malformed values deserialize
            // without error and are not parsed here.
            CustomFormGuid = customFormGuid;
            Files = files;
            Comment = comment;
            // AddedTime is an int? with no stated unit; negative or null values pass through
            // unchanged.
            AddedTime = addedTime;
            CustomFormCompletedAt = customFormCompletedAt;
            CompletedAt = completedAt;
        }
        
        /// <summary>
        /// Gets or Sets Id
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        /// <summary>
        /// Gets or Sets Title
        /// </summary>
        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        /// <summary>
        /// Gets or Sets Type
        /// </summary>
        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }

        /// <summary>
        /// Gets or Sets Status
        /// </summary>
        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }

        /// <summary>
        /// Form Response Guid
        /// </summary>
        /// <value>Form Response Guid</value>
        [JsonProperty(PropertyName = "customFormGuid")]
        public string CustomFormGuid { get; set; }

        /// <summary>
        /// Gets or Sets Files
        /// </summary>
        [JsonProperty(PropertyName = "files")]
        public IList<ZennoVexCommonAttachmentsAttachmentDto> Files { get; set; }

        /// <summary>
        /// Gets or Sets Comment
        /// </summary>
        [JsonProperty(PropertyName = "comment")]
        public string Comment { get; set; }

        /// <summary>
        /// Gets or Sets AddedTime
        /// </summary>
        [JsonProperty(PropertyName = "addedTime")]
        public int? AddedTime { get; set; }

        /// <summary>
        /// Date time when custom form was completed
        /// </summary>
        /// <value>Date time when custom form was completed</value>
        [JsonProperty(PropertyName = "customFormCompletedAt")]
        public DateTime? CustomFormCompletedAt { get; set; }

        /// <summary>
        /// Gets or Sets CompletedAt
        /// </summary>
        [JsonProperty(PropertyName = "completedAt")]
        public DateTime? CompletedAt { get; set; }
    }
}
