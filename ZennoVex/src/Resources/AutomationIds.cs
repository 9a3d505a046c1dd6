namespace ZennoVex.Resources
{
    /// <summary>
    /// Class used for UI automation purposes.
    /// </summary>
    public static partial class AutomationIds
    {
        /// <summary>
        /// Starts each id of this piece; the ids of AutomationIds.Screens.cs have none.
        /// </summary>
        private const string AutomationIdPrefix = "";

        /// <summary>
        /// Represents the control which contains the boolean selector's switch.
        /// </summary>
        public const string BooleanItemContainerId = AutomationIdPrefix + nameof(BooleanItemContainerId);

        /// <summary>
        /// Represents the boolean selector's switch.
        /// </summary>
        public const string BooleanItemSwitchId = AutomationIdPrefix + nameof(BooleanItemSwitchId);

        /// <summary>
        /// Represents the image selector's icon.
        /// </summary>
        public const string SelectorImageItemIconId = AutomationIdPrefix + nameof(SelectorImageItemIconId);

        /// <summary>
        /// Represents the text selector's text label.
        /// </summary>
        public const string SelectorTextItemNameLabelId = AutomationIdPrefix + nameof(SelectorTextItemNameLabelId);

        /// <summary>
        /// Represents the choice selector's control.
        /// </summary>
        public const string ChoiceSelectorContainerId = AutomationIdPrefix + nameof(ChoiceSelectorContainerId);
    }
}
