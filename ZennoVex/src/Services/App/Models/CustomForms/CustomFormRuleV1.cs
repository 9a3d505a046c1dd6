/*
 * Ties a form field and a rules set to an expected value, an operator and a list of actions, with
 * the operator kept as both a string and an enum.
 */
using System.Collections.Generic;
using ZennoVex.Extensions;

namespace ZennoVex.Services.App.Models.CustomForms
{
    public class CustomFormRuleV1
    {
        public string Id { get; set; }
        public string FormFieldId { get; set; }
        public string FormFieldRulesSetId { get; set; } 
        public string ExpectedFieldValue { get; set; }
        private FieldRuleOperator _operator;
        private string _operatorStr;
        /// <summary>
        /// Setting OperatorStr converts it and assigns Operator, and that setter rewrites the
        /// string as the enum's name. OperatorStr can therefore read back differently from the text
        /// that was set. Setting Operator also keeps the string in step.
        /// </summary>
        public string OperatorStr { get { return _operatorStr; } set { _operatorStr = value; Operator = _operatorStr.ConvertToEnum<FieldRuleOperator>(); } }
        public FieldRuleOperator Operator { get { return _operator; } set { _operator = value; _operatorStr = _operator.ToString(); } }
        public IList<CustomFormRuleActionV1> Actions { get; set; }
    }
}
