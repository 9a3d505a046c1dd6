/*
 * Defines a Realm-persisted record of one custom form field, holding text values, optional flags,
 * counters, a nested task-metadata object and two lists, with no behavior beyond its properties.
 * As a RealmObject, each property maps to a stored column, and nullable types become optional
 * columns where null means no value is stored.
 */
using System;
using System.Collections.Generic;
using Realms;

namespace ZennoVex.Services.Data.Models.CustomForms
{
    public class CustomFormFieldData : RealmObject, IData
    {
        public string Id { get; set; }

        public string Guid { get; set; }

        public string Name { get; set; }

        public string Value { get; set; }

        public string Description { get; set; }

        public string FieldTypeString { get; set; }

        public string ValueText { get; set; }

        public bool? IsSubmitted { get; set; }

        public long? FormFieldId { get; set; }

        public DateTimeOffset? UpdatedAt { get; set; }

        public string FieldTypeCodeString { get; set; }

        public string FieldKindString { get; set; }

        public bool? IsRequired { get; set; }

        public string Values { get; set; }

        public string PreselectedText { get; set; }

        public bool? IsDisabled { get; set; }

        public string InstructionText { get; set; }

        public bool? RequireQuickTask { get; set; }

        /// <summary>
        /// Unlike the nullable flags around it, this bool always has a value and reads false until
        /// set.
        /// </summary>
        public bool AllowFailedValidation { get; set; }

        public bool? UseAdvancedValidation { get; set; }

        public string AdvancedValidationType { get; set; }

        public string AdvancedValidationExpression { get; set; }

        public string AdvancedValidationErrorText { get; set; }

        public string SopLink { get; set; }

        public bool? IsCompleted { get; set; }

        public long? NameTranslationId { get; set; }

        public string Original { get; set; }

        public string ValueType { get; set; }

        /// <summary>
        /// These counters are plain ints, so they read 0 rather than null when nothing has been
        /// stored.
        /// </summary>
        public int AttachmentsCount { get; set; }

        public int FieldAnswerAttachmentsCount { get; set; }

        public int CommentsCount { get; set; }

        public int QuickTasksCount { get; set; }

        /// <summary>
        /// This is a link to another Realm object and can be null when no metadata is attached.
        /// </summary>
        public CustomFormFieldTaskMetaDataData TaskMetadata { get; set; }

        public bool SpecifyTaskDetails { get; set; }

        /// <summary>
        /// Realm owns this list, so it has no setter: callers add, remove or clear items in place,
        /// and on a managed object these changes must happen inside a write transaction.
        /// </summary>
        public IList<CustomFormValueOptionData> ValueItems { get; }

        /// <summary>
        /// Like ValueItems, this string list is changed in place rather than reassigned.
        /// </summary>
        public IList<string> SelectedIds { get; }

        public bool? IsHidden { get; set; }

        public bool? HasPreviousAnswers { get; set; }

        public string PreviousAnswersJson { get; set; }
    }
}
