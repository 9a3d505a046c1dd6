/*
 * Gradient direction choices; Vertical is 0 and so the default.
 */
namespace ZennoVex.Controls.GradientContentView
{
    public enum GradientOrientation
    {
        Vertical,
        Horizontal,
        Radial
    }
}
