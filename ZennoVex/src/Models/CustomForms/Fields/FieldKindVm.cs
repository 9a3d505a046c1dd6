/*
 * Field kinds numbered 1 and 2, so the default 0 matches neither.
 */
using System.ComponentModel;

namespace ZennoVex.Models.CustomForms.Fields
{
    public enum FieldKindVm
    {
        [Description("Shared Field")]
		Shared = 1,
        
        [Description("Custom Field")]
        Custom = 2
    }
}
