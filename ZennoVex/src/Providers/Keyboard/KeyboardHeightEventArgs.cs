/*
 * Event data carrying a keyboard height that is fixed at construction.
 */
using System;

namespace ZennoVex.Providers.Keyboard
{
    public class KeyboardHeightEventArgs : EventArgs
    {
        public KeyboardHeightEventArgs(double height)
        {
            Height = height;
        }

        public double Height { get; }
    }
}
