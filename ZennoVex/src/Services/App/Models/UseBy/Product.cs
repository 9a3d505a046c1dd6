/*
 * A product within a UseBy inspection, with its use-by date, category, subcategory and inspector.
 * DeferrableEntity adds local and deferred-action tracking. State and secondary actions keep
 * paired string and enum fields, updated by each setter. PrimaryAction stores only a string and is
 * parsed from it on every read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZennoVex.Extensions;
using ZennoVex.Helpers;

namespace ZennoVex.Services.App.Models.UseBy
{
    public class Product : DeferrableEntity
    {
        public string InspectionId { get; set; }
        public string ProductId { get; set; }
        public string CategoryId { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public DateTime? UseByDate { get; set; }
        public string LastActionDate { get; set; }
        public string InspectedById { get; set; }
        public string InspectedByName { get; set; }
        public ProductSubcategory Subcategory { get; set; }    

        string _stateStr;
        public string StateStr
        {
            get => _stateStr;
            set
            {
                _stateStr = value;
                // This goes through the State setter, so StateStr afterwards reads the enum's
                // name, which need not match the assigned text.
                this.State = _stateStr.ConvertToEnum<ProductState>();
            }
        }

        ProductState _state;
        public ProductState State
        {
            get => _state;
            set
            {
                _state = value;
                this._stateStr = value.ToString();
            }
        }

        string _primaryActionString;
        public string PrimaryActionString
        {
            get => _primaryActionString;
            set
            {
                _primaryActionString = value;
            }
        }
        public ProductAction PrimaryAction
        {
            // Parsed from the stored string on every read, with no cached enum value.
            get => _primaryActionString.ConvertToEnum<ProductAction>();
            set
            {
                _primaryActionString = value.ToString();
            }
        }

        IList<string> _secondaryActionStrings;
        public IList<string> SecondaryActionStrings
        {
            get => _secondaryActionStrings;
            set
            {
                _secondaryActionStrings = value;
                // The enum list is a StringToEnumWrapperList built from the new string list,
                // replacing any earlier one.
                _secondaryActions = new StringToEnumWrapperList<ProductAction>(value);
            }
        }

        IList<ProductAction> _secondaryActions;
        public IList<ProductAction> SecondaryActions
        {
            get => _secondaryActions;
            set
            {
                // Routes through SecondaryActionStrings so the string and enum lists are rebuilt
                // together.
                this.SecondaryActionStrings = value.Select(x => x.ToString()).ToList();
            }
        }

        /// <summary>
        /// A plain enum with no string counterpart.
        /// </summary>
        public ProductAction LastAction { get; set; }
    }
}
