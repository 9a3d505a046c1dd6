/*
 * Custom form field types. None is 0 and Header is -1, and the remaining members use distinct
 * powers of two from SingleLineTextBox at 1 up to Attachment at 2048. Each member except Header
 * carries a Description string.
 */
using System.ComponentModel;

namespace ZennoVex.Models.CustomForms.Fields
{
    public enum FieldTypeVm
    {
        /// <summary>
        /// Header alone is negative and has no Description attribute.
        /// </summary>
        Header = -1,

        [Description("HeaderDescription")]
        None = 0,
        
        [Description("SingleLineBoxDescription")]
        SingleLineTextBox = 1,
        
        [Description("MultiLineTextBoxDescription")]
        MultiLineTextBox = 2,
        
        [Description("DropDownListDescription")]
        DropDownList = 4,
        
        [Description("SectionBrakeDescription")]
        SectionBrake = 8,
        
        [Description("RadioButtonsDescription")]
        MultipleChoice = 16,
        
        [Description("CheckBoxesDescription")]
        CheckBoxes = 32,
        
        [Description("NumberDescription")]
        Number = 64,
        
        [Description("PageBreakDescription")]
        PageBreak = 256,
        
        [Description("YesNoDescription")]
        YesNo = 512,
        
        [Description("DateDescription")]
        DateEntry = 1024,
        
        [Description("AttachmentDescription")]
        Attachment = 2048
    }
}
