/*
 * Describes one field of a custom form as exchanged in JSON. It covers the field's identity and
 * type, its required, preselected, hidden and disabled flags, and its grid position. It also holds
 * advanced validation settings and several attached collections: comments, attachments, quick
 * tasks and answer attachments. It ends with task-related options and metadata. Nearly every value
 * is nullable, so keys missing from the JSON stay null.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models
{ 
    
		public class ZennoVexApiModelsCustomFormsCustomFieldModel
		{
			/// <summary>
			/// The only constructor, with no arguments; every value is set through properties or by
			/// Json.NET.
			/// </summary>
			public ZennoVexApiModelsCustomFormsCustomFieldModel(){}
   
		[JsonProperty(PropertyName = "guid")]
		public string Guid { get; set; }
		
		[JsonProperty(PropertyName = "formFieldId")]
		public long? FormFieldId { get; set; }
		
		[JsonProperty(PropertyName = "name")]
		public string Name { get; set; }
		
		[JsonProperty(PropertyName = "fieldType")]
		public string FieldType { get; set; }
		
		[JsonProperty(PropertyName = "fieldKind")]
		public string FieldKind { get; set; }
		
		[JsonProperty(PropertyName = "isRequired")]
		public bool? IsRequired { get; set; }
		
		[JsonProperty(PropertyName = "isPreselected")]
		public bool? IsPreselected { get; set; }
		
		/// <summary>
		/// All values arrive in one string. Any splitting into separate options happens outside
		/// this class.
		/// </summary>
		[JsonProperty(PropertyName = "values")]
		public string Values { get; set; }
		
		[JsonProperty(PropertyName = "preselectedText")]
		public string PreselectedText { get; set; }
		
		[JsonProperty(PropertyName = "isDisabled")]
		public bool? IsDisabled { get; set; }
		
		[JsonProperty(PropertyName = "apiId")]
		public string ApiId { get; set; }
		
		[JsonProperty(PropertyName = "isHidden")]
		public bool? IsHidden { get; set; }
		
		[JsonProperty(PropertyName = "instructionText")]
		public string InstructionText { get; set; }
		
		[JsonProperty(PropertyName = "size")]
		public string Size { get; set; }
		
		/// <summary>
		/// Row, Column and PageNumber locate the field in the form layout; each stays null when its
		/// key is absent.
		/// </summary>
		[JsonProperty(PropertyName = "row")]
		public int? Row { get; set; }
		
		[JsonProperty(PropertyName = "column")]
		public int? Column { get; set; }
		
		[JsonProperty(PropertyName = "pageNumber")]
		public int? PageNumber { get; set; }
		
		[JsonProperty(PropertyName = "description")]
		public string Description { get; set; }
		
		[JsonProperty(PropertyName = "layout")]
		public string Layout { get; set; }
		
		[JsonProperty(PropertyName = "requireQuickTask")]
		public bool? RequireQuickTask { get; set; }
		
		[JsonProperty(PropertyName = "allowFailedValidation")]
		public bool? AllowFailedValidation { get; set; }
		
		[JsonProperty(PropertyName = "allowNotRelevant")]
		public bool? AllowNotRelevant { get; set; }
		
		/// <summary>
		/// The flag and the three settings after it are stored separately, so an expression or
		/// error text can be present while UseAdvancedValidation is false or null.
		/// </summary>
		[JsonProperty(PropertyName = "useAdvancedValidation")]
		public bool? UseAdvancedValidation { get; set; }
		
		[JsonProperty(PropertyName = "advancedValidationType")]
		public string AdvancedValidationType { get; set; }
		
		[JsonProperty(PropertyName = "advancedValidationExpression")]
		public string AdvancedValidationExpression { get; set; }
		
		[JsonProperty(PropertyName = "advancedValidationErrorText")]
		public string AdvancedValidationErrorText { get; set; }
		
		[JsonProperty(PropertyName = "category")]
		public ZennoVexApiModelsCustomFormsCustomFieldsCategoryModel Category { get; set; }
		
		[JsonProperty(PropertyName = "generatedGuid")]
		public string GeneratedGuid { get; set; }
		
		/// <summary>
		/// History entries attached to this field as comments; null when the JSON has no "comments"
		/// array.
		/// </summary>
		[JsonProperty(PropertyName = "comments")]
		public System.Collections.Generic.IList<ZennoVexApiModelsTasksTaskHistoryModel> Comments { get; set; }
		
		/// <summary>
		/// The setter is private, so other code cannot change it. Because of the JsonProperty
		/// attribute, Json.NET still writes it during deserialization, and it is not computed from
		/// Comments.
		/// </summary>
		[JsonProperty(PropertyName = "anyComments")]
		public bool? AnyComments { get; private set; }
		
		[JsonProperty(PropertyName = "attachments")]
		public System.Collections.Generic.IList<ZennoVexApiModelsAttachmentModel> Attachments { get; set; }
		
		[JsonProperty(PropertyName = "quickTasks")]
		public System.Collections.Generic.IList<Tasks.QuickTaskDto> QuickTasks { get; set; }
		[JsonProperty(PropertyName = "fieldAnswerAttachments")]
		public System.Collections.Generic.IList<Common.SelnerioAttachmentDto> FieldAnswerAttachments { get; set; }

		[JsonProperty(PropertyName = "sopLink")]
		public string SopLink { get; set; }
		
		[JsonProperty(PropertyName = "isCompleted")]
		public bool? IsCompleted { get; set; }
		
		/// <summary>
		/// Non-nullable, unlike the flags around it, so a missing key leaves false rather than
		/// null.
		/// </summary>
		[JsonProperty(PropertyName = "specifyTaskDetails")]
		public bool SpecifyTaskDetails { get; set; }
		
		/// <summary>
		/// Nested metadata object; it stays null unless the JSON supplies "taskMetadata".
		/// </summary>
		[JsonProperty(PropertyName = "taskMetadata")]
		public CustomForm.CustomFormFieldTaskMetaDataDto TaskMetadata { get; set; }
		
		}
}
