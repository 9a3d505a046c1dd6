/*
 * Models one comment with its creator, creation time, text, attachments and a unique GUID, and
 * defines a response type whose payload is a list of these comments.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Common
{
    /// <summary>
    /// Closes the generic base over IList&lt;CommentDto&gt;, giving a named, non-generic type for a
    /// comment-list response.
    /// </summary>
    public class CommentResponse : BaseResponseDto<IList<CommentDto>>
    {
    }

    public class CommentDto
    {
        [JsonProperty(PropertyName = "id")]
        public string? Id { get; set; }

        [JsonProperty(PropertyName = "creator")]
        public UserDto Creator { get; set; } = null!;

        [JsonProperty(PropertyName = "createdAt")]
        public DateTime? CreatedAt { get; set; }

        /// <summary>
        /// This is a nullable list, so a payload without "attachments" leaves it null, not empty.
        /// </summary>
        [JsonProperty(PropertyName = "attachments")]
        public IList<AttachmentDto>? Attachments { get; set; }

        [JsonProperty(PropertyName = "distributedTaskComment")]
        public string DistributedTaskComment { get; set; } = null!;

        [JsonProperty(PropertyName = "text")]
        public string Text { get; set; } = null!;

        [JsonProperty(PropertyName = "uniqueGuid")]
        public string? UniqueGuid { get; set; }
    }
}
