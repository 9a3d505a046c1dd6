/*
 * Describes a custom form instance: its sections, display flags and the version-one field rules
 * list, and it can be tracked as a DeferrableEntity. FormTypeString and FormType share one stored
 * string. Setting FormType stores the enum's name, and reading FormType converts the string back
 * on every access.
 */
using System;
using System.Collections.Generic;
using ZennoVex.Extensions;
using ZennoVex.Models.CustomForms;
using ZennoVex.Services.App.Models.DeferredActions;

namespace ZennoVex.Services.App.Models.CustomForms
{
    public class CustomForm : DeferrableEntity
    {
        private string _formTypeString;
        public string Guid { get; set; }
        public string FormGuid { get; set; }
        public string FormTypeString { get
            {
                return _formTypeString;
            }
            set
            {
                _formTypeString = value;
            }
        }
        /// <summary>
        /// Nothing is cached, so a string set through FormTypeString is converted again on each
        /// read of FormType.
        /// </summary>
        public CustomFormType FormType
        {
            get
            {
                return this._formTypeString.ConvertToEnum<CustomFormType>();
            }
            set
            {
                _formTypeString = value.ToString();
            }
        }

        public IList<CustomFormSection> Sections { get; set; }
        public string Name { get; set; }
        public bool? ForceCompletion { get; set; }
        public bool? HideScore { get; set; }
        public string ConductorName { get; set; }
        public string LocationName { get; set; }

        public bool? FormFieldRulesSetEnabled { get; set; }

        public int? RulesVersion { get; set; }

        public IList<CustomFormRuleV1> RulesListV1 { get; set; }
    }
}
