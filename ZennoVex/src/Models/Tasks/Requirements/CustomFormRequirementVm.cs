/*
 * Treats the requirement's Value as a custom form identifier and, once the requirement is
 * completed, describes it by the date and time of its last update.
 */
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using ZennoVex.Resources;

namespace ZennoVex.Models.Tasks.Requirements
{
    public class CustomFormRequirementVm : RequirementVm
    {
        public CustomFormRequirementVm()
        {
            this.RedeliverPropertyChanges(nameof(Description), nameof(UpdatedAt));
        }

        public string CfGuid
        {
            get => Value;
            set
            {
                Value = value;
                OnPropertyChanged(nameof(CfGuid));
            }
        }

        public override string Description
        {
            get
            {
                if (!IsCompleted)
                {
                    return string.Empty;
                }
                // Joins the localized completed-on label, the date, the lower-cased at label and
                // the time. With no UpdatedAt, both formatted parts are empty and only the labels
                // remain.
                return $"{AppStrings.CompletedOn} {UpdatedAt?.ToDateTimeFormat(DateTimeFormatType.DateFormat)} {AppStrings.At.ToLower()} {UpdatedAt?.ToDateTimeFormat(DateTimeFormatType.TimeFormat)}";
            }
        }

        public override TaskRequirementType RequirementType => TaskRequirementType.CustomForm;
    }
}
