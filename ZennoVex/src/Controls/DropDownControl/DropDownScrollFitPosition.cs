/*
 * Scroll fit position for a drop-down: None, the zero default, Top or Bottom.
 */
namespace ZennoVex.Controls.DropDownControl
{
    public enum DropDownScrollFitPosition
    {
        None,
        Top,
        Bottom
    }
}
