/*
 * Form rule action naming a target field, with its action type kept both as text and as an enum.
 */
using ZennoVex.Extensions;

namespace ZennoVex.Services.App.Models.CustomForms
{
    public class CustomFormRuleActionV1
    {
        private string _actionTypeStr;
        private FieldRuleActionType _actionType;

        public string Id { get; set; }
        public string FormFieldRuleId { get; set; }
        public string TargetFormFieldId { get; set; }

        /// <summary>
        /// The text is converted and then replaced by ActionType's name, so the stored text ends as
        /// the enum name; whichever half is set last wins.
        /// </summary>
        public string ActionTypeStr
        {
            get => _actionTypeStr;
            set
            {
                _actionTypeStr = value;
                ActionType = _actionTypeStr.ConvertToEnum<FieldRuleActionType>();
            }
        }

        public FieldRuleActionType ActionType
        {
            get => _actionType;
            set
            {
                _actionType = value;
                _actionTypeStr = _actionType.ToString();
            }
        }
    }
}
