/*
 * Describes one file attachment as exchanged in JSON: its identity, owner, size, type flags, URL
 * and deletion state. Two read-only aliases repeat other properties under extra keys.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models
{ 
    
		public class ZennoVexApiModelsAttachmentModel
		{
			
		[JsonProperty(PropertyName = "id")]
		public long? Id { get; set; }
		
		[JsonProperty(PropertyName = "fileName")]
		public string FileName { get; set; }
		
		/// <summary>
		/// Getter-only alias of DisplayName, so serialized output carries the same text under both
		/// "name" and "displayName". With no setter, Json.NET drops an incoming "name" value, and
		/// only "displayName" fills the data.
		/// </summary>
		[JsonProperty(PropertyName = "name")]
		public string Name => DisplayName;
		
		/// <summary>
		/// Same alias pattern: "extension" always echoes FileExtension on output and is ignored on
		/// input.
		/// </summary>
		[JsonProperty(PropertyName = "extension")]
		public string Extension => FileExtension;
		
		[JsonProperty(PropertyName = "displayName")]
		public string DisplayName { get; set; }
		
		/// <summary>
		/// Nested user record; it stays null when the JSON has no "user" object.
		/// </summary>
		[JsonProperty(PropertyName = "user")]
		public ZennoVexApiModelsCommonUserModel User { get; set; }
		
		[JsonProperty(PropertyName = "createdAt")]
		public System.DateTime? CreatedAt { get; set; }
		
		[JsonProperty(PropertyName = "size")]
		public long? Size { get; set; }
		
		[JsonProperty(PropertyName = "mimeType")]
		public string MimeType { get; set; }
		
		[JsonProperty(PropertyName = "notImageFileType")]
		public string NotImageFileType { get; set; }
		
		[JsonProperty(PropertyName = "isInitiallyAdded")]
		public bool? IsInitiallyAdded { get; set; }
		
		[JsonProperty(PropertyName = "isImage")]
		public bool? IsImage { get; set; }
		
		[JsonProperty(PropertyName = "fileExtension")]
		public string FileExtension { get; set; }
		
		[JsonProperty(PropertyName = "attachmentUrl")]
		public string AttachmentUrl { get; set; }
		
		[JsonProperty(PropertyName = "taskType")]
        public int? TaskType { get; set; }
		
		[JsonProperty(PropertyName = "langIsoCode")]
		public string LangIsoCode { get; set; }
		
		[JsonProperty(PropertyName = "isDeleted")]
		public bool? IsDeleted { get; set; }
		
		[JsonProperty(PropertyName = "key")]
		public string Key { get; set; }
		
		}
}
