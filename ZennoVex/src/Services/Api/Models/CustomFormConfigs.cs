/*
 * Ten constant labels, each equal to the Description attribute of one CustomFieldType member,
 * usable without reading attributes by reflection.
 */
namespace ZennoVex.Services.Api.Models
{
    public static class CustomFormConfigs
    {
        public const string SingleLineBoxDescription = "Single Line Text";
        public const string MultiLineTextBoxDescription = "Multi Line Text";
        public const string DropDownListDescription = "Drop Down";
        /// <summary>
        /// This is the label of CustomFieldType.MultipleChoice; changing a string here without
        /// changing its attribute breaks the match.
        /// </summary>
        public const string RadioButtonsDescription = "Radio Buttons";
        public const string CheckBoxesDescription = "Check Boxes";
        public const string NumberDescription = "Number";
        public const string PageBreakDescription = "Page Break";
        public const string SectionBrakeDescription = "Section Break";
        public const string YesNoDescription = "Yes/No";
        public const string DateSelectorDescription = "Date Selector";
    }
}
