/*
 * Flags enum of form field types, each a distinct power of two so that values can be OR-ed. The
 * value 128 is unassigned. Each Description text equals a string in CustomFormConfigs.
 */
using System;
using System.ComponentModel;

namespace ZennoVex.Services.Api.Models
{
    [Flags]
    public enum CustomFieldType
    {
        [Description("Single Line Text")]
        SingleLineTextBox = 1,

        [Description("Multi Line Text")]
        MultiLineTextBox = 2,

        [Description("Drop Down")]
        DropDownList = 4,

        [Description("Section Break")]
        SectionBrake = 8,

        [Description("Radio Buttons")]
        MultipleChoice = 16,

        [Description("Check Boxes")]
        CheckBoxes = 32,
        
        [Description("Number")]
        Number = 64,

        [Description("Page Break")]
        PageBreak = 256,

        [Description("Yes/No")]
        YesNo = 512,

        [Description("Date Selector")]
        DateSelector = 1024
    }
}
