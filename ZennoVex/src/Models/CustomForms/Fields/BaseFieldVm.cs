/*
 * Base view model for one custom-form field: bindable properties that raise change notifications,
 * a string Value with validation, and rule handling for showing and hiding the field. Setting
 * Value to a different string stores it through the virtual SetValueInternal, stamps UpdatedAt,
 * then runs CheckForSubmission. CheckForSubmission validates against AdvancedValidationExpression
 * and, if the field may be submitted, passes its Guid to ChangedValueForField. Rules are handled
 * in two steps: IsRuleSuccessed tests the current value, or DefaultValue when Value is empty, by
 * operator. RuleActionApply and RuleActionReset then toggle IsHidden and report whether anything
 * changed. Two fields are equal when their Guid and FieldId match.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Realms;
using ZennoVex.Models.Common;
using ZennoVex.Resources;
using ZennoVex.Services.Api.Models.CustomForm;
using ZennoVex.Services.App.Models.CustomForms;
using ZennoVex.Services.Utilities.Permissions;
using Splat;

namespace ZennoVex.Models.CustomForms.Fields
{
    public class BaseFieldVm : BaseVm
    {
        /// <summary>
        /// Called with this field's Guid each time a changed Value passes FieldCanBeSubmitted; left
        /// null, nothing is notified.
        /// </summary>
        public Action<string> ChangedValueForField;
        private string _guid = string.Empty;
        /// <summary>
        /// FieldId starts as the string "0", not empty, and takes part in Equals and GetHashCode.
        /// </summary>
        private string _fieldId = "0";
        private string _sectionId;
        private FieldTypeVm _fieldType;
        private string _title = string.Empty;
        private string _description = string.Empty;
        private string _value = string.Empty;
        private string _placeholder = string.Empty;
        private bool _isRequired;
        private bool _isRequireQuickTask;
        private bool _isSubmitted;
        private bool _isLoading;
        private bool _isEnabled = true;
        private int _attachmentCount;
        private int _commentsCount;
        private int _taskCount;
        private string _sopLink = string.Empty;
        private bool _isValidationErrorVisible;
        private bool _isBreak;
        private bool _isStoreVisitMode;
        private bool _isHidden;
        private bool _hasPreviousAnswers;

        [Obsolete]
        private string _rawValue = string.Empty;

        /// <summary>
        /// Resolved from the locator on each read; used by IsTasksAvailable.
        /// </summary>
        private IPermissionService PermissionService => Splat.Locator.Current.GetService<IPermissionService>();

        public ICommand AttachmentsTapedCommand { get; set; }

        public ICommand AttachmentsLongPressedCommand { get; set; }

        public ICommand PreviousAnswersTapedCommand { get; set; }

        public ICommand CommentsTapedCommand { get; set; }

        public ICommand OpenSopLinkCommand { get; set; }

        public ICommand TasksTapedCommand { get; set; }

        /// <summary>
        /// Used by attachment fields as the owner id and form id when saving attachments.
        /// </summary>
        public string FormGuid { get; set; }

        public string Guid
        {
            get => _guid;
            set
            {
                _guid = value;
                OnPropertyChanged(nameof(Guid));
            }
        }

        public string FieldId
        {
            get => _fieldId;
            set
            {
                _fieldId = value;
                OnPropertyChanged(nameof(FieldId));
            }
        }

        public string SectionId
        {
            get => _sectionId;
            set
            {
                _sectionId = value;
                OnPropertyChanged(nameof(SectionId));
            }
        }

        public FieldTypeVm FieldType
        {
            get => _fieldType;
            set
            {
                _fieldType = value;
                OnPropertyChanged(nameof(FieldType));
            }
        }

        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        public string Description
        {
            get => _description;
            set
            {
                _description = value;
                OnPropertyChanged(nameof(Description));
            }
        }

        /// <summary>
        /// Used by the rule checks as the value to compare whenever Value is null or empty.
        /// </summary>
        public string DefaultValue { get; set; } = string.Empty;

        public virtual string Value
        {
            get => _value;
            set
            {
                // Assigning a value equal to the current one returns at once, so UpdatedAt and the
                // callback are left alone. Null and the empty string count as different values.
                if (object.Equals(_value, value))
                {
                    return;
                }

                // The value is stored first so that CheckForSubmission below validates the new
                // value.
                SetValueInternal(value);

                UpdatedAt = DateTime.UtcNow;
                CheckForSubmission();
            }
        }

        public bool IsRequired
        {
            get => _isRequired;
            set
            {
                _isRequired = value;
                OnPropertyChanged(nameof(IsRequired));
            }
        }

        public bool IsRequireQuickTask
        {
            get => _isRequireQuickTask;
            set
            {
                _isRequireQuickTask = value;
                OnPropertyChanged(nameof(IsRequireQuickTask));
            }
        }

        public bool IsSubmitted
        {
            get => _isSubmitted;
            set
            {
                _isSubmitted = value;
                OnPropertyChanged(nameof(IsSubmitted));
            }
        }

        public string Placeholder
        {
            // With no placeholder set, an enabled field asks for an answer and a disabled one
            // reads as unanswered; this is why the IsEnabled setter also raises Placeholder.
            get => string.IsNullOrEmpty(_placeholder) ? (IsEnabled ? AppStrings.AddYourAnswer : AppStrings.NoAnswer) : _placeholder;
            set
            {
                _placeholder = value;
                OnPropertyChanged(nameof(Placeholder));
            }
        }

        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                OnPropertyChanged(nameof(IsLoading));
            }
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            set
            {
                _isEnabled = value;
                OnPropertyChanged(nameof(IsEnabled));
                OnPropertyChanged(nameof(Placeholder));
            }
        }

        public int AttachmentCount
        {
            get => _attachmentCount;
            set
            {
                _attachmentCount = value;
                OnPropertyChanged(nameof(AttachmentCount));
            }
        }

        public int CommentsCount
        {
            get => _commentsCount;
            set
            {
                _commentsCount = value;
                OnPropertyChanged(nameof(CommentsCount));
            }
        }

        public int TaskCount
        {
            get => _taskCount;
            set
            {
                _taskCount = value;
                OnPropertyChanged(nameof(TaskCount));
                // IsTaskDropDownEnabled depends on TaskCount, so it is raised here too.
                OnPropertyChanged(nameof(IsTaskDropDownEnabled));
            }
        }

        public string SopLink
        {
            get => _sopLink;
            set
            {
                _sopLink = value;
                OnPropertyChanged(nameof(SopLink));
            }
        }

        /// <summary>
        /// HasPreviousAnswers raises this property when it changes.
        /// </summary>
        public bool IsAdditionalActionsAvailable => HasPreviousAnswers || !string.IsNullOrEmpty(SopLink);

        /// <summary>
        /// True when the user holds either the UT810 or the UT800 permission, checked on every
        /// read.
        /// </summary>
        public bool IsTasksAvailable => PermissionService.HasUT810Permission() || PermissionService.HasUT800Permission();

        public bool CanAddNewTask => IsTasksAvailable && IsEnabled;

        /// <summary>
        /// The drop-down stays enabled when there are no tasks yet, even without task permissions.
        /// </summary>
        public bool IsTaskDropDownEnabled => IsTasksAvailable || TaskCount == 0;

        /// <summary>
        /// Builds a type label and the value. For example, a SingleLineTextBox whose Value is "abc"
        /// gives AppStrings.Text + " | " + AppStrings.DefaultValue + ": abc". Other field types
        /// give only the value part, and a blank Value gives only the label, or an empty string.
        /// </summary>
        public string Info
        {
            get
            {
                var result = string.Empty;
                if (_fieldType == FieldTypeVm.SingleLineTextBox)
                {
                    result = AppStrings.Text;
                }
                else if (_fieldType == FieldTypeVm.Number)
                {
                    result = AppStrings.Number;
                }

                if (!string.IsNullOrWhiteSpace(Value))
                {
                    if (!string.IsNullOrWhiteSpace(result))
                    {
                        result += " | ";
                    }

                    result += AppStrings.DefaultValue + ": " + Value;
                }

                return result;
            }
        }

        public bool? UseAdvancedValidation { get; set; }

        public string AdvancedValidationType { get; set; }

        public string AdvancedValidationExpression { get; set; }

        public string AdvancedValidationErrorText { get; set; }

        public bool AllowFailedValidation { get; set; }

        public string ValidationWarningText
        {
            // Uses the configured error text when there is one, otherwise a general mismatch
            // message.
            get => !string.IsNullOrEmpty(AdvancedValidationErrorText) ? AdvancedValidationErrorText : AppStrings.YourEntryDoesNotMatch;
        }

        public bool IsValidationErrorVisible
        {
            get => _isValidationErrorVisible;
            set
            {
                _isValidationErrorVisible = value;
                OnPropertyChanged(nameof(IsValidationErrorVisible));
                // The warning text is raised with the flag so a bound label refreshes when the
                // error appears.
                OnPropertyChanged(nameof(ValidationWarningText));
            }
        }

        public bool IsBreak
        {
            get => _isBreak;
            set
            {
                _isBreak = value;
                OnPropertyChanged(nameof(IsBreak));
            }
        }

        public bool IsStoreVisitMode
        {
            get => _isStoreVisitMode;
            set
            {
                _isStoreVisitMode = value;
                OnPropertyChanged(nameof(IsStoreVisitMode));
            }
        }

        public bool IsHidden
        {
            get => _isHidden;
            set
            {
                _isHidden = value;
                OnPropertyChanged(nameof(IsHidden));
            }
        }

        public bool HasPreviousAnswers
        {
            get => _hasPreviousAnswers;
            set
            {
                _hasPreviousAnswers = value;
                OnPropertyChanged(nameof(HasPreviousAnswers));
                OnPropertyChanged(nameof(IsAdditionalActionsAvailable));
            }
        }

        /// <summary>
        /// Produces a fresh CustomGuid on every call, so two conversions of the same field get
        /// different ids. Kind and size are always Basic and Large.
        /// </summary>
        public CustomFormFieldDto ConvertToDto()
        {
            return new CustomFormFieldDto
            {
                Name = _title,
                PreselectedText = _value,
                IsRequired = IsRequired,
                FieldType = _fieldType,
                FieldKind = (int)FieldKind.Basic,
                Size = (int)FieldSize.Large,
                CustomGuid = global::System.Guid.NewGuid(),
            };
        }

        public override bool Equals(object obj)
        {
            var other = obj as BaseFieldVm;
            // Equality uses only Guid and FieldId and ignores Value and every other property.
            return other != null && object.Equals(other.Guid, Guid) && object.Equals(other.FieldId, FieldId);
        }

        public override int GetHashCode()
        {
            // The hash concatenates the same two strings Equals compares, so fields that are equal
            // get equal hashes.
            return (FieldId + Guid).GetHashCode();
        }

        protected void CheckForSubmission()
        {
            // The error is hidden first; IsValid below sets it again from the new result, so the
            // flag always reflects the latest check.
            IsValidationErrorVisible = false;

            // With AllowFailedValidation set, the callback still fires even though IsValid has
            // just shown the error.
            if (!FieldCanBeSubmitted(Value))
            {
                return;
            }

            ChangedValueForField?.Invoke(Guid);
        }

        public bool FieldCanBeSubmitted(string validationValue = null)
        {
            // A null argument falls back to the current Value.
            validationValue = validationValue ?? Value;
            return IsValid(validationValue) || AllowFailedValidation;
        }

        /// <summary>
        /// Passes when no expression is set or the value is empty, so an empty answer never fails
        /// the regex. The pattern is compiled on each call. As a side effect, the method sets
        /// IsValidationErrorVisible.
        /// </summary>
        public virtual bool IsValid(string value)
        {
            bool isValid = true;
            if (!string.IsNullOrEmpty(AdvancedValidationExpression) && !string.IsNullOrEmpty(value))
            {
                // A malformed expression makes the Regex constructor throw ArgumentException.
                isValid = new Regex(AdvancedValidationExpression).IsMatch(value);
            }
            IsValidationErrorVisible = !isValid;
            return isValid;
        }

        [Obsolete]
        public string RawValue
        {
            get => _rawValue;
            set
            {
                _rawValue = value;
                OnPropertyChanged(nameof(RawValue));
            }
        }

        public DateTime? UpdatedAt { get; set; }

        public CustomFormFieldTaskMetaData TaskMetadata { get; set; }

        public bool SpecifyTaskDetails { get; set; }

        public string StoreVisitId { get; set; }

        /// <summary>
        /// Stores the value and notifies without the equality check, UpdatedAt stamp or validation
        /// that the Value setter adds; subclasses can override it.
        /// </summary>
        public virtual void SetValueInternal(string sourceValue)
        {
            _value = sourceValue;
            OnPropertyChanged(nameof(Value));
        }

        public virtual bool IsAnswered()
        {
            return !string.IsNullOrEmpty(Value);
        }

        /// <summary>
        /// A null rule, or one with no actions, never succeeds, and neither does an operator
        /// outside the four handled here.
        /// </summary>
        public bool IsRuleSuccessed(CustomFormRuleV1 rule)
        {
            if (rule == null || !rule.Actions.Any())
            {
                return false;
            }

            switch (rule.Operator)
            {
                case FieldRuleOperator.Match:
                    return IsRuleMatch(rule.ExpectedFieldValue);
                case FieldRuleOperator.NotMatch:
                    return IsRuleNotMatch(rule.ExpectedFieldValue);
                case FieldRuleOperator.Contains:
                    return IsRuleContains(rule.ExpectedFieldValue);
                case FieldRuleOperator.NotContains:
                    return IsRuleNotContains(rule.ExpectedFieldValue);
            }

            return false;
        }

        protected virtual bool IsRuleMatch(string expectedFieldValue)
        {
            // An empty Value falls back to DefaultValue. For example, with Value "" and
            // DefaultValue "Yes", an expected value of "yes" matches because the comparison
            // ignores case.
            var currentValue = !string.IsNullOrEmpty(Value) ? Value : DefaultValue;
            if (currentValue == null || expectedFieldValue == null)
            {
                return false;
            }

            return currentValue.Equals(expectedFieldValue, StringComparison.OrdinalIgnoreCase);
        }

        protected virtual bool IsRuleNotMatch(string expectedFieldValue)
        {
            // Missing values count as not matching, so this returns true where IsRuleMatch returns
            // false.
            var currentValue = !string.IsNullOrEmpty(Value) ? Value : DefaultValue;
            if (currentValue == null || expectedFieldValue == null)
            {
                return true;
            }

            return !currentValue.Equals(expectedFieldValue, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Substring test that ignores case. With no value to compare, it returns false, and
        /// IsRuleNotContains returns true.
        /// </summary>
        protected virtual bool IsRuleContains(string expectedFieldValue)
        {
            var currentValue = !string.IsNullOrEmpty(Value) ? Value : DefaultValue;
            if (currentValue == null || expectedFieldValue == null)
            {
                return false;
            }

            return currentValue.Contains(expectedFieldValue, StringComparison.OrdinalIgnoreCase);
        }

        protected virtual bool IsRuleNotContains(string expectedFieldValue)
        {
            var currentValue = !string.IsNullOrEmpty(Value) ? Value : DefaultValue;
            if (currentValue == null || expectedFieldValue == null)
            {
                return true;
            }

            return !currentValue.Contains(expectedFieldValue, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Show clears IsHidden and Hide sets it. The result is true only when IsHidden actually
        /// changed, and any other action type changes nothing.
        /// </summary>
        public virtual bool RuleActionApply(CustomFormRuleActionV1 action)
        {
            if (action == null)
            {
                return false;
            }

            var isChanged = false;
            switch (action.ActionType)
            {
                case FieldRuleActionType.Show:
                    if (IsHidden)
                    {
                        IsHidden = false;
                        isChanged = true;
                    }

                    break;
                case FieldRuleActionType.Hide:
                    if (!IsHidden)
                    {
                        IsHidden = true;
                        isChanged = true;
                    }

                    break;
            }

            return isChanged;
        }

        /// <summary>
        /// Undoes RuleActionApply: resetting a Show action hides the field and resetting a Hide
        /// action shows it, again returning true only on a real change.
        /// </summary>
        public virtual bool RuleActionReset(CustomFormRuleActionV1 action)
        {
            if (action == null)
            {
                return false;
            }

            var isChanged = false;
            switch (action.ActionType)
            {
                case FieldRuleActionType.Show:
                    if (!IsHidden)
                    {
                        IsHidden = true;
                        isChanged = true;
                    }

                    break;
                case FieldRuleActionType.Hide:
                    if (IsHidden)
                    {
                        IsHidden = false;
                        isChanged = true;
                    }

                    break;
            }

            return isChanged;
        }
    }
}
