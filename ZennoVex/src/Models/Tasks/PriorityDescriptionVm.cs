using ZennoVex.Converters;
using ZennoVex.Models.Common;
using ZennoVex.Resources;
using ZennoVex.ViewModels.Popups.Selectors.Models;

namespace ZennoVex.Models.Tasks
{
    /// <summary>
    /// Represent the task priority vm with descrition.
    /// </summary>
    public class PriorityDescriptionVm : BaseVm, INameDataVm
    {
        /// <summary>
        /// Stores value of <see cref="IsSelected"/> property.
        /// </summary>
        private bool _isSelected;

        /// <summary>
        /// Gets or sets a value indicating the priority value.
        /// </summary>
        public PriorityVm Value { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the priority descriptiin text.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is default.
        /// </summary>
        public bool IsDefault { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                // Selection changes the spoken text, so all properties are refreshed.
                OnAllPropertiesChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is active.
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// Notify for implement INameDataVm interface.
        /// </summary>
        public string Name => Description;

        /// <summary>
        /// Gets a value used as AutomationProperties.Name for the priority selection selector popup.
        /// Example: High. Selected.
        /// </summary>
        public string AccessibilityText => _converter.Convert(Value, typeof(string), null, null)?.ToString() + " " + (IsSelected ? AppStrings.Selected : AppStrings.NotSelected);

        /// <summary>
        /// Represent the priority type/name converter.
        /// </summary>
        private PriorityTypeToNameConverter _converter = new PriorityTypeToNameConverter();
    }
}
