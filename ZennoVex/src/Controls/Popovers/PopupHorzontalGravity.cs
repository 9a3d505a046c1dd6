/*
 * Horizontal placement of a popup; Center is 0 and so the default.
 */
namespace ZennoVex.Controls.Popovers
{
	public enum PopupHorzontalGravity
    {
		Center,
		Left,
		Right,
	}
}
