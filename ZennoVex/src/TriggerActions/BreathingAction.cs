/*
 * Plays a looping pulse on an element whose binding context is ISynchronazible. Each one-second
 * cycle grows and shrinks the element, the loop repeats while IsSynchronizing stays true, and the
 * scale is then reset to 1. Nothing runs on weak-performance devices or after Dispose.
 */
using System;
using ZennoVex.ViewModels.BaseViewModels;
using Xamarin.Forms;

namespace ZennoVex.TriggerActions
{
    public class BreathingAction : TriggerAction<VisualElement>, IDisposable
    {
        bool _disposed;

        public BreathingAction()
        {
        }

        protected override void Invoke(VisualElement visual)
        {
            if (Config.IsWeakPerformance)
                return;

            Console.WriteLine("FadeTriggerAction Invoke started");

            if (_disposed)
            {
                Console.WriteLine("FadeTriggerAction disposed - return");
                return;
            }

            var viewModel = visual.BindingContext;

            const string shotCaptureTrigger = "Breathing";

            if(!(viewModel is ISynchronazible synchronazible))
                return;

            var animation = new Animation();

            const double time = 0.4d;
            // Of the 1000 ms cycle, 0–400 ms scales 1 to 1.5, 400–450 ms holds, 450–850 ms scales
            // back to 1, and the last 150 ms rests at 1.
            animation.Add(0, time, new Animation(v => visual.Scale = v, 1, 1.5d, Easing.CubicIn));
            animation.Add(time + 0.05d, 0.85, new Animation(v => visual.Scale = v, 1.5d, 1, Easing.CubicOut));

            // Frames are drawn every 16 ms. The repeat callback is read after each cycle, so
            // clearing IsSynchronizing ends the loop at the next cycle boundary.
            animation.Commit(visual,
                             shotCaptureTrigger,
                             16,
                             1000,
                             null,
                             (d, b) =>
                             {
                                 visual.Scale = 1;
                             },
                             () =>
                                 //repeat
                                 synchronazible.IsSynchronizing
                             );
        }

        public void Dispose()
        {
            _disposed = true;
        }
    }
}
