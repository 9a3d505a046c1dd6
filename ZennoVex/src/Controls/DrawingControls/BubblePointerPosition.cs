/*
 * Bit flags for a bubble pointer's position, combining one vertical edge, Top or Bottom, with one
 * horizontal place, Left, Center or Right; None is zero.
 */
using System;

namespace ZennoVex.Controls.DrawingControls
{
    [Flags]
    public enum BubblePointerPosition
    {
        None = 0,
        Top = 1 << 0,
        Bottom = 1 << 1,
        Left = 1 << 2,
        Center = 1 << 3,
        Right = 1 << 4,
        TopLeft = Top | Left,
        TopCenter = Top | Center,
        TopRight = Top | Right,
        BottomLeft = Bottom | Left,
        BottomCenter = Bottom | Center,
        BottomRight = Bottom | Right
    }
}
