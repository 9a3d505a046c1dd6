/*
 * Describes a stored file attachment as JSON: identity, a deletion flag, names and path, size and
 * MIME type, timestamps, creator, task and history values, a stream, and visibility to the
 * requestor. Most properties have public setters, but AttachmentUrl, ShordDisplayName,
 * LongDisplayName and FileExtension have private ones. Code outside the class can set those four
 * only through the constructor, while Newtonsoft.Json can still fill them because each carries a
 * JsonProperty attribute.
 */
using System;

namespace ZennoVex.Services.Api.Models
{
    public class ZennoVexCommonAttachmentsAttachmentDto
    {
        /// <summary>
        /// Newtonsoft.Json picks this public parameterless constructor when deserializing, then
        /// sets each property, including the four with private setters.
        /// </summary>
        public ZennoVexCommonAttachmentsAttachmentDto()
        {
        }

        /// <summary>
        /// Takes all 21 properties as optional arguments. Passing attachmentUrl, shordDisplayName,
        /// longDisplayName or fileExtension here is the only way code outside the class can set
        /// those values.
        /// </summary>
        public ZennoVexCommonAttachmentsAttachmentDto(long? id = default, bool? isDeleted = default, string fileName = default, string path = default, string displayName = default, long? size = default, string mimeType = default, DateTime? createdAt = default, DateTime? updatedAt = default, ZennoVexCommonCoreUserDto creator = default, bool? isInitiallyAdded = default, int? taskType = default, string type = default, SystemIOFileStream stream = default, string langIsoCode = default, long? historyId = default, string attachmentUrl = default, string shordDisplayName = default, string longDisplayName = default, bool? isVisibleForRequestor = default, string fileExtension = default)
        {
            Id = id;
            IsDeleted = isDeleted;
            FileName = fileName;
            Path = path;
            DisplayName = displayName;
            Size = size;
            MimeType = mimeType;
            CreatedAt = createdAt;
            UpdatedAt = updatedAt;
            Creator = creator;
            IsInitiallyAdded = isInitiallyAdded;
            TaskType = taskType;
            Type = type;
            Stream = stream;
            LangIsoCode = langIsoCode;
            HistoryId = historyId;
            AttachmentUrl = attachmentUrl;
            ShordDisplayName = shordDisplayName;
            LongDisplayName = longDisplayName;
            IsVisibleForRequestor = isVisibleForRequestor;
            FileExtension = fileExtension;
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        /// <summary>
        /// IsDeleted is only a stored flag; nothing in this class filters on it or changes other
        /// fields because of it.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "isDeleted")]
        public bool? IsDeleted { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "fileName")]
        public string FileName { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "path")]
        public string Path { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "displayName")]
        public string DisplayName { get; set; }

        /// <summary>
        /// Size is a long?, so sizes beyond the int range still fit.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "size")]
        public long? Size { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "mimeType")]
        public string MimeType { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "createdAt")]
        public DateTime? CreatedAt { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "updatedAt")]
        public DateTime? UpdatedAt { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "creator")]
        public ZennoVexCommonCoreUserDto Creator { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "isInitiallyAdded")]
        public bool? IsInitiallyAdded { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "taskType")]
        public int? TaskType { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "type")]
        public string Type { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "stream")]
        public SystemIOFileStream Stream { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "langIsoCode")]
        public string LangIsoCode { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "historyId")]
        public long? HistoryId { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "attachmentUrl")]
        public string AttachmentUrl { get; private set; }

        /// <summary>
        /// ShordDisplayName is spelled this way in both the property and its JSON name; renaming
        /// either one changes the wire format.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "shordDisplayName")]
        public string ShordDisplayName { get; private set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "longDisplayName")]
        public string LongDisplayName { get; private set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "isVisibleForRequestor")]
        public bool? IsVisibleForRequestor { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "fileExtension")]
        public string FileExtension { get; private set; }


    }
}
