/*
 * Depending on TranslateOut, either slides an element down by its own height and then hides it, or
 * shows it and slides it back to its resting position. Dispose turns later invocations into
 * no-ops.
 */
using System;
using Xamarin.Forms;
using View = Xamarin.Forms.View;

namespace ZennoVex.TriggerActions
{
    public class TranslateTriggerAction : TriggerAction<VisualElement>, IDisposable
    {
        bool _disposed;

        public bool TranslateOut { get; set; }

        protected override async void Invoke(VisualElement visual)
        {
            if (_disposed)
                return;

            try
            {
                if (!TranslateOut)
                {
                    visual.IsVisible = true;
                    visual.InputTransparent = false;
                }

                // With Height 200, going out ends at TranslationY 200 and coming in returns to 0.
                var toValue = TranslateOut ? visual.Height : 0;
                await visual.TranslateTo(0, toValue, 350);

                // Hiding waits for the 350 ms slide to finish so the exit stays visible.
                if (TranslateOut)
                {
                    visual.IsVisible = false;
                    visual.InputTransparent = true;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        public void Dispose()
        {
            _disposed = true;
        }
    }
}
