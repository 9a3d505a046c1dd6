/*
 * Groups request bodies for commenting on several tasks, reopening with a comment, and adding a
 * comment or attachments, plus a single-flag success result. Where attachments are carried, they
 * are one string, not a JSON array. CommentOrAttachmentModel and CommentRequest share most keys.
 * The first uses non-nullable values with defaults. The second makes everything but Comment
 * nullable, so an unsent value stays null instead of reading as false or 0.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Common
{
	public class TaskCommentDto
	{
		/// <summary>
		/// All task ids in this list share the single Comment, Attachments, UserId and notify
		/// values below.
		/// </summary>
		[JsonProperty(PropertyName = "taskIds")]
		public IList<string> TaskIds { get; set; } = null!;

		[JsonProperty(PropertyName = "comment")]
		public string Comment { get; set; } = null!;

		[JsonProperty(PropertyName = "attachments")]
		public string Attachments { get; set; } = null!;

		[JsonProperty(PropertyName = "userId")]
		public long? UserId { get; set; }

		/// <summary>
		/// The wire key is "NotifyUsers", capitalised and named differently from the property.
		/// Serialization writes that exact key, and Newtonsoft's default case-insensitive matching
		/// also accepts "notifyUsers" on read.
		/// </summary>
		[JsonProperty(PropertyName = "NotifyUsers")]
		public bool NotifyAssignee { get; set; }
	}

	public class SuccessOperationDto
	{
		[JsonProperty(PropertyName = "success")]
		public bool Success { get; set; }
	}

	public class CommentReopenDto
	{
		[JsonProperty(PropertyName = "comment")]
		public string Comment { get; set; }

		[JsonProperty(PropertyName = "commentGuid")]
		public string CommentGuid { get; set; }

		[JsonProperty(PropertyName = "hasAttachments")]
		public bool HasAttachments { get; set; }

		[JsonProperty(PropertyName = "notifyUsers")]
		public bool NotifyUsers { get; set; }
	}


	public class CommentOrAttachmentModel
    {
        /// <summary>
        /// Id and FromTaskId are non-nullable ints, so absent keys read as 0. CommentRequest
        /// declares the same keys as int? and long?.
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(PropertyName = "comment")]
        public string Comment { get; set; }

        [JsonProperty(PropertyName = "isPublicComment")]
        public bool IsPublicComment { get; set; }

        [JsonProperty(PropertyName = "sendToAllMembers")]
        public bool SendToAllMembers { get; set; }

        [JsonProperty(PropertyName = "fromTaskId")]
        public int FromTaskId { get; set; }

        /// <summary>
        /// Defaults to the two-character text "[]", which is sent as a JSON string, not as an empty
        /// array.
        /// </summary>
        [JsonProperty(PropertyName = "attachments")]
        public string Attachments { get; set; } = "[]";

        [JsonProperty(PropertyName = "notifyAll")]
        public bool NotifyAll { get; set; } = false;

        [JsonProperty(PropertyName = "uniqueGuid")]
        public string? UniqueGuid { get; set; }

        [JsonProperty(PropertyName = "primaryLanguageIsoCode")]
        public string? PrimaryLanguageIsoCode { get; set; }
    }

    public class CommentRequest
    {
        [JsonProperty(PropertyName = "id")]
        public int? Id { get; set; }

        [JsonProperty(PropertyName = "attachments")]
        public string? Attachments { get; set; }

        /// <summary>
        /// Comment defaults to the empty string rather than null, unlike Attachments and UniqueGuid
        /// in this type.
        /// </summary>
        [JsonProperty(PropertyName = "comment")]
        public string Comment { get; set; } = "";

        [JsonProperty(PropertyName = "isPublicComment")]
        public bool? IsPublicComment { get; set; }

        [JsonProperty(PropertyName = "sendToAllMembers")]
        public bool? SendToAllMembers { get; set; }

        [JsonProperty(PropertyName = "fromTaskId")]
        public long? FromTaskId { get; set; }

        [JsonProperty(PropertyName = "notifyAll")]
        public bool? NotifyAll { get; set; }

        [JsonProperty(PropertyName = "uniqueGuid")]
        public string? UniqueGuid { get; set; }

        [JsonProperty(PropertyName = "hasAttachments")]
        public bool? HasAttachments { get; set; }
    }
}
