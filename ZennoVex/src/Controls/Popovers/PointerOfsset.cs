/*
 * Pairs a bubble pointer position with an offset; neither value is validated.
 */
using ZennoVex.Controls.DrawingControls;
namespace ZennoVex.Controls.Popovers
{
    public class PointerOfsset
    {
        public BubblePointerPosition PointerPosition { get; set; }
        public double Offset { get; set; }

    }
}
