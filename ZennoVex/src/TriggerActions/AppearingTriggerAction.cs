/*
 * Drives a view's appearing or disappearing hooks from a trigger and lets the view take touches
 * only while IsVisible is true. After Dispose, every later invocation does nothing.
 */
using System;
using ZennoVex.Extensions;
using Xamarin.Forms;
using View = Xamarin.Forms.View;

namespace ZennoVex.TriggerActions
{
    public class AppearingTriggerAction : TriggerAction<VisualElement>, IDisposable
    {
        bool _disposed;

        public bool IsVisible { get; set; }

        protected override void Invoke(VisualElement visual)
        {
            if (_disposed)
                return;

            try
            {
                // Elements that are not a View are skipped entirely, so their InputTransparent
                // stays unchanged.
                if (!(visual is View view))
                    return;

                if (IsVisible)
                    view.ViewAppearing();
                else
                    view.ViewDisappearing();

                visual.InputTransparent = !IsVisible;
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
