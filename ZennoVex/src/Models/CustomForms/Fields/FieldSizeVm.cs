/*
 * Field sizes valued 1, 2 and 4; the default 0 matches no member.
 */
namespace ZennoVex.Models.CustomForms.Fields
{
    public enum FieldSizeVm
    {
        Small = 1,
        Medium = 2,
        Large = 4,
    }
}
