/*
 * Bindable selectable option with an id, a name, a checked state and a nullable default flag, plus
 * a spoken description for accessibility.
 */
using ZennoVex.Models.Common;
using ZennoVex.Resources;

namespace ZennoVex.Models.CustomForms.Fields
{
    public class FieldSelectorVm : BaseVm
    {
        private long _id;
        private string _name = string.Empty;
        private bool _isChecked;
        /// <summary>
        /// Starts as false rather than null.
        /// </summary>
        private bool? _isDefault = false;

        public long Id
        {
            get => _id;
            set
            {
                _id = value;
                OnPropertyChanged(nameof(Id));
            }
        }

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                _isChecked = value;
                OnPropertyChanged(nameof(IsChecked));
            }
        }

        public bool? IsDefault
        {
            get => _isDefault;
            set
            {
                _isDefault = value;
                OnPropertyChanged(nameof(IsDefault));
            }
        }

        /// <summary>
        /// The name followed by the localized selected or not-selected word.
        /// </summary>
        public string SelectorFieldAccessibility => Name + " " + (IsChecked ? AppStrings.Selected : AppStrings.NotSelected);
    }
}
