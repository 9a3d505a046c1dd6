/*
 * Describes one attachment as JSON with its id, file and display names, a user, creation time,
 * size, MIME type, image flags, extension, URL, task type, language code, a deletion flag and a
 * client synchronization GUID. Each property is mapped to an explicit camelCase key.
 */
using System;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Common
{
    public class AttachmentDto
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; } = null!;

        [JsonProperty(PropertyName = "fileName")]
        public string? FileName { get; set; }

        /// <summary>
        /// Declared non-nullable, but the null-forgiving initializer leaves it null at runtime
        /// until a payload or caller sets it. NotImageFileType and LangIsoCode behave the same way.
        /// </summary>
        [JsonProperty(PropertyName = "displayName")]
        public string DisplayName { get; set; } = null!;

        [JsonProperty(PropertyName = "user")]
        public UserDto? User { get; set; }

        [JsonProperty(PropertyName = "createdAt")]
        public DateTime? CreatedAt { get; set; }

        /// <summary>
        /// Size is nullable, so a payload without "size" leaves it null rather than 0.
        /// </summary>
        [JsonProperty(PropertyName = "size")]
        public long? Size { get; set; }

        [JsonProperty(PropertyName = "mimeType")]
        public string? MimeType { get; set; }

        [JsonProperty(PropertyName = "notImageFileType")]
        public string NotImageFileType { get; set; } = null!;

        [JsonProperty(PropertyName = "isInitiallyAdded")]
        public bool? IsInitiallyAdded { get; set; }

        [JsonProperty(PropertyName = "isImage")]
        public bool? IsImage { get; set; }

        [JsonProperty(PropertyName = "fileExtension")]
        public string? FileExtension { get; set; }

        [JsonProperty(PropertyName = "attachmentUrl")]
        public string? AttachmentUrl { get; set; }

        [JsonProperty(PropertyName = "taskType")]
        public int? TaskType { get; set; }

        [JsonProperty(PropertyName = "langIsoCode")]
        public string LangIsoCode { get; set; } = null!;

        /// <summary>
        /// IsDeleted has three states for callers: true, false, or null when the key was not sent.
        /// </summary>
        [JsonProperty(PropertyName = "isDeleted")]
        public bool? IsDeleted { get; set; }

        [JsonProperty(PropertyName = "clientSynchronizationGuid")]
        public string? ClientSynchronizationGuid { get; set; }
    }
}
