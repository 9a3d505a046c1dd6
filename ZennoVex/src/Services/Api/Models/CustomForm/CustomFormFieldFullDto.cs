/*
 * Holds one custom form field in full. It carries the field's definition (name, type, kind, flags,
 * size, layout and position), its advanced validation settings, and the content gathered against
 * it: comments, two attachment lists, quick tasks and task metadata. CustomFormSectionDto.Fields
 * holds these objects. Most scalars are nullable, so an omitted key stays null instead of becoming
 * false or 0; among the flags, SpecifyTaskDetails is the only exception. List properties have no
 * initializer and start as null.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.Api.Models.Tasks;

namespace ZennoVex.Services.Api.Models.CustomForm
{
	public class CustomFormFieldFullDto
	{
        /// <summary>
        /// Answer attachments use SelnerioAttachmentDto under "fieldAnswerAttachments". They are
        /// kept apart from the "attachments" list further down, which has a different element type.
        /// </summary>
        [JsonProperty(PropertyName = "fieldAnswerAttachments")]
        public IList<SelnerioAttachmentDto> FieldAnswerAttachments { get; set; }

        /// <summary>
        /// The field has three identifiers: this string Guid, the numeric FormFieldId, and
        /// GeneratedGuid further down.
        /// </summary>
        [JsonProperty(PropertyName = "guid")]
        public string Guid { get; set; } = null!;

        [JsonProperty(PropertyName = "formFieldId")]
        public long? FormFieldId { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; } = null!;

        [JsonProperty(PropertyName = "fieldType")]
        public string FieldType { get; set; } = null!;

        [JsonProperty(PropertyName = "fieldKind")]
        public string FieldKind { get; set; } = null!;

        [JsonProperty(PropertyName = "isRequired")]
        public bool? IsRequired { get; set; }

        [JsonProperty(PropertyName = "isPreselected")]
        public bool? IsPreselected { get; set; }

        /// <summary>
        /// Values is one string, not a list, and this type does not parse it.
        /// </summary>
        [JsonProperty(PropertyName = "values")]
        public string? Values { get; set; }

        [JsonProperty(PropertyName = "preselectedText")]
        public string? PreselectedText { get; set; }

        [JsonProperty(PropertyName = "isDisabled")]
        public bool? IsDisabled { get; set; }

        [JsonProperty(PropertyName = "apiId")]
        public string? ApiId { get; set; }

        [JsonProperty(PropertyName = "isHidden")]
        public bool? IsHidden { get; set; }

        [JsonProperty(PropertyName = "instructionText")]
        public string? InstructionText { get; set; }

        [JsonProperty(PropertyName = "size")]
        public string Size { get; set; } = null!;

        /// <summary>
        /// Row, Column and PageNumber are nullable, so an absent key stays null rather than 0.
        /// </summary>
        [JsonProperty(PropertyName = "row")]
        public int? Row { get; set; }

        [JsonProperty(PropertyName = "column")]
        public int? Column { get; set; }

        [JsonProperty(PropertyName = "pageNumber")]
        public int? PageNumber { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string? Description { get; set; }

        [JsonProperty(PropertyName = "layout")]
        public string Layout { get; set; } = null!;

        [JsonProperty(PropertyName = "requireQuickTask")]
        public bool? RequireQuickTask { get; set; }

        [JsonProperty(PropertyName = "allowFailedValidation")]
        public bool? AllowFailedValidation { get; set; }

        [JsonProperty(PropertyName = "allowNotRelevant")]
        public bool? AllowNotRelevant { get; set; }

        /// <summary>
        /// These four properties form the validation group: a flag, a type string, an expression
        /// string and an error text. Nothing in this type links them or checks the expression.
        /// </summary>
        [JsonProperty(PropertyName = "useAdvancedValidation")]
        public bool? UseAdvancedValidation { get; set; }

        [JsonProperty(PropertyName = "advancedValidationType")]
        public string? AdvancedValidationType { get; set; }

        [JsonProperty(PropertyName = "advancedValidationExpression")]
        public string? AdvancedValidationExpression { get; set; }

        [JsonProperty(PropertyName = "advancedValidationErrorText")]
        public string? AdvancedValidationErrorText { get; set; }

        [JsonProperty(PropertyName = "category")]
        public ZennoVexApiModelsCustomFormsCustomFieldsCategoryModel? Category { get; set; }

        [JsonProperty(PropertyName = "generatedGuid")]
        public string? GeneratedGuid { get; set; }

        [JsonProperty(PropertyName = "comments")]
        public IList<ZennoVexApiModelsTasksTaskHistoryModel> Comments { get; set; }

        /// <summary>
        /// The setter is private, so code outside this class can read the value but not assign it.
        /// Newtonsoft still fills it from JSON, because it sets non-public setters on properties
        /// marked with JsonProperty.
        /// </summary>
        [JsonProperty(PropertyName = "anyComments")]
        public bool? AnyComments { get; private set; }

        [JsonProperty(PropertyName = "attachments")]
        public IList<ZennoVexApiModelsAttachmentModel> Attachments { get; set; }

        [JsonProperty(PropertyName = "quickTasks")]
        public IList<QuickTaskDto> QuickTasks { get; set; }

        [JsonProperty(PropertyName = "sopLink")]
        public string SopLink { get; set; }

        [JsonProperty(PropertyName = "isCompleted")]
        public bool? IsCompleted { get; set; }

        /// <summary>
        /// This is non-nullable, so a payload without "specifyTaskDetails" reads as false.
        /// </summary>
        [JsonProperty(PropertyName = "specifyTaskDetails")]
        public bool SpecifyTaskDetails { get; set; }

        /// <summary>
        /// Starts null when "taskMetadata" is absent from the payload.
        /// </summary>
        [JsonProperty(PropertyName = "taskMetadata")]
        public CustomFormFieldTaskMetaDataDto TaskMetadata { get; set; }
    }
}
