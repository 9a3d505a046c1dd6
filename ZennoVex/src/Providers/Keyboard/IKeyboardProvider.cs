/*
 * Declares showing and hiding the keyboard, the showing and hiding events, and the calls that
 * start, stop and invalidate listening.
 */
using System;

namespace ZennoVex.Providers.Keyboard
{
    public interface IKeyboardProvider
    {
        void HideKeyboard();

        void ShowKeyboard();

        event EventHandler<KeyboardHeightEventArgs> KeyboardShowing;

        event EventHandler KeyboardHiding;

        void StartListening();

        void StopListening();

        void InvalidateListener();
    }
}
