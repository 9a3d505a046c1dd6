/*
 * Holds one earlier answer to a custom form field and turns it into display text, replacing hidden
 * or empty answers with a localized note that names the creator.
 */
using System;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Resources;

namespace ZennoVex.Models.CustomForms
{
    public class CustomFormPreviousAnswerFieldValueVm : BaseVm
    {
        private UserVm _creator;
        public UserVm Creator 
        { 
            get => _creator; 
            set
            {
                _creator = value;
                OnPropertyChanged(nameof(Creator));
            }
        }
        public DateTime? SubmittedAt { get; set; }
        public string Value { get; set; }
        /// <summary>
        /// Hidden wins over skipped, and both branches read Creator.Name, so Creator must be set
        /// whenever the answer is hidden or Value is null or empty.
        /// </summary>
        public string Text => IsHidden 
                                ? StringHelper.Format(AppStrings.PreviuosAnswerHid, Creator.Name) 
                                : IsSkipped
                                    ? StringHelper.Format(AppStrings.PreviuosAnswerSkipped, Creator.Name) 
                                    : Value;
        public bool IsHidden { get; set; }

        public bool IsSubmitted { get; set; }

        public bool IsSkipped => string.IsNullOrEmpty(Value);
    }
}
