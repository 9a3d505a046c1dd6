/*
 * Fades a visual element in or out when the trigger fires, animating opacity linearly between 0
 * and 1 and then setting visibility and input transparency. On weak-performance devices it skips
 * the animation and applies the end state at once. A fade with the same animation name is aborted
 * before a new one starts. After Dispose, Invoke does nothing.
 */
using System;
using System.Threading;
using Xamarin.Forms;

namespace ZennoVex.TriggerActions
{
    public class FadeTriggerAction : TriggerAction<VisualElement>, IDisposable
    {
        /// <summary>
        /// Set only by Dispose; a fade that is already committed still runs to its end and its
        /// completion callback still fires.
        /// </summary>
        bool _disposed;
        private ManualResetEventSlim mre = new ManualResetEventSlim(false);
        private const string FadeAnimationTrigger = "FadeAnimationTrigger";
        
        public bool FadeOut { get; set; }

        protected override void Invoke(VisualElement visual)
        {
            if (visual == null)
                return;

            if (_disposed)
                return;
            
            if (Config.IsWeakPerformance)
            {
                // Without animation the end state is applied directly, so a fade-out hides the
                // element and makes it ignore input.
                visual.IsVisible = !FadeOut;
                visual.InputTransparent = FadeOut;
                return;
            }

            try
            {
                // Stops a running fade before starting another.
                if (visual.AnimationIsRunning(FadeAnimationTrigger))
                {
                    visual.AbortAnimation(FadeAnimationTrigger);
                }
                
                if (_disposed)
                    return;

                double startOpacity;
                double endOpacity;

                if (FadeOut)
                {
                    if (!visual.IsVisible)
                        return;

                    startOpacity = 1;
                    endOpacity = 0;
                }
                else
                {
                    // Fading in an element that is already visible is a no-op, as is fading out
                    // one that is already hidden.
                    if (visual.IsVisible)
                        return;

                    // Opacity is zeroed before IsVisible is set, so the element first appears
                    // fully transparent.
                    visual.Opacity = 0;
                    visual.IsVisible = true;

                    startOpacity = 0;
                    endOpacity = 1;
                }

                mre.Reset();

                var animation = new Animation(
                    a => visual.Opacity = a,
                    startOpacity,
                    endOpacity,
                    Easing.Linear);

                // Copied so the completion callback uses this fade's direction even if FadeOut
                // changes before the fade ends.
                var fadeOut = FadeOut;

                // Visibility is set on completion, so a fade-out hides the element once the fade ends.
                animation.Commit(visual, FadeAnimationTrigger, 16, 350, null, (a, b) =>
                {
                    visual.IsVisible = !fadeOut;
                    visual.InputTransparent = fadeOut;
                    mre.Set();
                });
            }
            catch (Exception e)
            {
                // Exceptions from setting up the fade are written to the console and not rethrown.
                Console.WriteLine(e);
            }
        }

        public void Dispose()
        {
            _disposed = true;
        }
    }
}
