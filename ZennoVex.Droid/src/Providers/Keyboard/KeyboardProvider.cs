/*
 * Hides, shows and watches the Android soft keyboard for shared code. The keyboard's height is
 * read by reflection on the InputMethodManager and converted to dp, and a height above 0 counts as
 * open. While listening is on, InvalidateListener turns changes in that height into one
 * KeyboardShowing or KeyboardHiding event per transition.
 */
using System;
using ZennoVex.Droid.Utilities;
using ZennoVex.Providers.Keyboard;
using Xamarin.Forms;

namespace ZennoVex.Droid.Providers.Keyboard
{
    public class KeyboardProvider : IKeyboardProvider
    {
        bool _isListening;
        /// <summary>
        /// Holds the last state reported by InvalidateListener; it starts as false.
        /// </summary>
        bool _isKeyboardShown;
        public void HideKeyboard()
        {
            // Runs on the main thread because it touches the focused view and the input method.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                var activity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;
                var imm = activity?.GetSystemService(Android.Content.Context.InputMethodService)
                    as Android.Views.InputMethods.InputMethodManager;

                if (imm != null)
                {
                    bool isOpened;
                    try
                    {
                        isOpened = ReadKeyboardHeight() > 0;
                    }
                    catch (Exception ex)
                    {
                        // If the height cannot be read, the keyboard is assumed open, so hiding is
                        // still attempted.
                        isOpened = true;
                    }

                    if (!isOpened)
                    {
                        return;
                    }

                    // Raised with a null sender, before the keyboard is asked to hide.
                    KeyboardHiding?.Invoke(null, new EventArgs());

                    var windowToken = activity.CurrentFocus?.WindowToken;
                    imm.HideSoftInputFromWindow(windowToken, Android.Views.InputMethods.HideSoftInputFlags.None);
                    activity.CurrentFocus?.ClearFocus();
                }
            });
        }

        public void ShowKeyboard()
        {
            var activity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;
            var imm = activity?.GetSystemService(Android.Content.Context.InputMethodService)
                as Android.Views.InputMethods.InputMethodManager;
            if (imm != null)
            {
                // The height is read right after the request, so the event carries whatever height
                // is visible at that moment, or 0 if the read fails.
                imm.ShowSoftInput(activity.CurrentFocus, Android.Views.InputMethods.ShowFlags.Forced);

                int keyboardHeight = GetKeyboardHeight();

                KeyboardShowing?.Invoke(this, new KeyboardHeightEventArgs(keyboardHeight));
            }
        }

        int GetKeyboardHeight()
        {
            try
            {
                return ReadKeyboardHeight();
            }
            catch
            {
                return 0;
            }
        }

        private int ReadKeyboardHeight()
        {
            var activity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;
            var imm = activity?.GetSystemService(Android.Content.Context.InputMethodService) as Android.Views.InputMethods.InputMethodManager;
            if (imm != null)
            {
                // Looks up a hidden framework method by name. If the method is absent this throws,
                // and both callers catch the exception.
                Java.Lang.Reflect.Method method = imm.Class.GetMethod("getInputMethodWindowVisibleHeight");
                return (int)MiscUtils.PixelToDp(activity, (float)method.Invoke(imm));
            }

            return 0;
        }

        public event EventHandler<KeyboardHeightEventArgs> KeyboardShowing;

        public event EventHandler KeyboardHiding;

        public void StartListening()
        {
            _isListening = true;
        }

        public void StopListening()
        {
            _isListening = false;
        }

        public void InvalidateListener()
        {
            // Does nothing unless StartListening was called. ShowKeyboard and HideKeyboard do not
            // update _isKeyboardShown, so this method compares only with the state it last
            // reported itself.
            if (!_isListening)
                return;

            var keyboardHeight = GetKeyboardHeight();

            if (keyboardHeight > 0)
            {
                if (_isKeyboardShown)
                {
                    return;
                }

                KeyboardShowing?.Invoke(this, new KeyboardHeightEventArgs(keyboardHeight));
                _isKeyboardShown = true;
                return;
            }

            if (!_isKeyboardShown)
            {
                return;
            }

            KeyboardHiding?.Invoke(null, new EventArgs());
            _isKeyboardShown = false;
        }
    }
}
