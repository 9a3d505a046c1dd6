/*
 * Captures an earlier answer to a custom form field: the submitted value, who submitted it and
 * when, and the attachments, comments and quick tasks recorded against it.
 * CustomFormPreviousAnswerDto is the root and the other three types are its parts; comments reuse
 * CommentDto from the common models. Several C# names differ from their JSON keys, so the keys,
 * not the property names, must match the payload.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using ZennoVex.Services.Api.Models.Common;

namespace ZennoVex.Services.Api.Models.CustomForm
{
    public class CustomFormPreviousAnswerDto
    {
        [JsonProperty(PropertyName = "attachments")]
        public IList<CustomFormPreviousAnswerFieldAttachmentDto> Attachments { get; set; }

        [JsonProperty(PropertyName = "comments")]
        public IList<CommentDto> Comments { get; set; }

        /// <summary>
        /// Read and written under "quickTasks", although the property is named Tasks.
        /// </summary>
        [JsonProperty(PropertyName = "quickTasks")]
        public IList<CustomFormPreviousAnswerFieldTaskDto> Tasks { get; set; }

        [JsonProperty(PropertyName = "fieldValue")]
        public CustomFormPreviousAnswerFieldValueDto FieldValue { get; set; }
    }

    public class CustomFormPreviousAnswerFieldValueDto
    {
        [JsonProperty(PropertyName = "userName")]
        public string UserName { get; set; }

        [JsonProperty(PropertyName = "userPhoto")]
        public string UserPhoto { get; set; }

        /// <summary>
        /// UserId is a non-nullable long, so an absent key reads as 0, while SubmittedAt stays
        /// null.
        /// </summary>
        [JsonProperty(PropertyName = "userId")]
        public long UserId { get; set; }

        [JsonProperty(PropertyName = "submittedAt")]
        public DateTime? SubmittedAt { get; set; }

        [JsonProperty(PropertyName = "value")]
        public string Value { get; set; }

        /// <summary>
        /// IsHidden and IsSubmitted are independent of SubmittedAt, so the type allows a value
        /// marked submitted with no timestamp, or a timestamp with IsSubmitted false.
        /// </summary>
        [JsonProperty(PropertyName = "isHidden")]
        public bool IsHidden { get; set; }

        [JsonProperty(PropertyName = "isSubmitted")]
        public bool IsSubmitted { get; set; }
    }

    public class CustomFormPreviousAnswerFieldAttachmentDto
    {
        /// <summary>
        /// Each attachment is four plain strings (content type, thumbnail URL, full URL and file
        /// name), and none is checked here.
        /// </summary>
        [JsonProperty(PropertyName = "contentType")]
        public string ContentType { get; set; }

        [JsonProperty(PropertyName = "thumbnailUrl")]
        public string ThumbnailUrl { get; set; }

        [JsonProperty(PropertyName = "url")]
        public string Url { get; set; }

        [JsonProperty(PropertyName = "fileName")]
        public string FileName { get; set; }
    }

    public class CustomFormPreviousAnswerFieldTaskDto
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; } = null!;

        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; } = null!;

        [JsonProperty(PropertyName = "assignedToStr")]
        public string? AssignedToStr { get; set; }

        /// <summary>
        /// PreDistributedTaskId is a second string id alongside the task's own Id.
        /// </summary>
        [JsonProperty(PropertyName = "preDistributedTaskId")]
        public string PreDistributedTaskId { get; set; } = null!;

        [JsonProperty(PropertyName = "sectionName")]
        public string? SectionName { get; set; }

        [JsonProperty(PropertyName = "startDate")]
        public DateTime? StartDate { get; set; }

        [JsonProperty(PropertyName = "dueDate")]
        public DateTime? DueDate { get; set; }

        /// <summary>
        /// StatusStr and ResolutionStr map to "statusKey" and "resolutionKey" and are plain
        /// strings, not enum values.
        /// </summary>
        [JsonProperty(PropertyName = "statusKey")]
        public string StatusStr { get; set; } = null!;

        [JsonProperty(PropertyName = "resolutionKey")]
        public string ResolutionStr { get; set; } = null!;
    }
}
