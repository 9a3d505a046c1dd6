/*
 * Extends the base form field with a type code, a kind, validation settings, answer options, and
 * the comments, attachments and quick tasks attached to the field. The type code and the kind each
 * keep one backing string, shared by a string property and an enum property, the same way the base
 * class handles FieldType. Each list and its count are separate members, so no count is derived
 * from its list, and the two can differ.
 */
using System.Collections.Generic;
using ZennoVex.Extensions;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tasks;

namespace ZennoVex.Services.App.Models.CustomForms
{
    public class CustomFormField : BaseCustomFormField
    {
        private string _fieldTypeCodeString;
        public string FieldTypeCodeString
        {
            get
            {
                return _fieldTypeCodeString;
            }
            set
            {
                _fieldTypeCodeString = value;
            }
        }
        /// <summary>
        /// Each read converts the stored string again. A write stores the enum's name, so
        /// FieldTypeCodeString then reads back that name.
        /// </summary>
        public CustomFieldType FieldTypeCode 
        {
            get {
                return _fieldTypeCodeString.ConvertToEnum<CustomFieldType>();
            }
            set 
            {
                _fieldTypeCodeString = value.ToString();
            }
        }

        private string _fieldKindString;
        public string FieldKindString
        {
            get
            {
                return _fieldKindString;
            }
            set
            {
                _fieldKindString = value;
            }
        }
        public FieldKind FieldKind 
        {
            get 
            {
                return _fieldKindString.ConvertToEnum<FieldKind>();
            }
            set 
            {
                _fieldKindString = value.ToString();
            }
        }
        public bool? IsRequired { get; set; }
        /// <summary>
        /// Values is a single string and ValueItems a list of option objects; neither one is filled
        /// from the other here.
        /// </summary>
        public string Values { get; set; }
        public List<CustomFormValueOption> ValueItems { get; set; }
        public string PreselectedText { get; set; }
        public bool? IsDisabled { get; set; }
        public string InstructionText { get; set; }
        public bool? RequireQuickTask { get; set; }
        public bool AllowFailedValidation { get; set; }
        public bool? UseAdvancedValidation { get; set; }
        public string AdvancedValidationType { get; set; }
        public string AdvancedValidationExpression { get; set; }
        public string AdvancedValidationErrorText { get; set; }
        public IList<Comment> Comments { get; set; }
        public IList<Attachment> Attachments { get; set; }
        public IList<Attachment> FieldAnswerAttachments { get; set; }
        public int AttachmentsCount { get; set; }
        public int FieldAnswerAttachmentsCount { get; set; }
        public int CommentsCount { get; set; }
        public IList<QuickTask> QuickTasks { get; set; }
        public int QuickTasksCount { get; set; }
        public string SopLink { get; set; }
        public bool? IsCompleted { get; set; }
        /// <summary>
        /// SpecifyTaskDetails is a separate flag and is not tied to whether TaskMetadata is null.
        /// </summary>
        public CustomFormFieldTaskMetaData TaskMetadata { get; set; }
        public bool SpecifyTaskDetails { get; set; }

        public bool IsHidden { get; set; }
        public bool HasPreviousAnswers { get; set; }
        public IList<CustomFormPreviousAnswer> PreviousAnswers { get; set; }
        public int Index { get; set; }
    }
}
