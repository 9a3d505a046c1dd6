/*
 * Fades and slides Xamarin.Forms views in and out. Each direction first stops the other
 * direction's animation on the same view, found by name. Appearing makes the view visible at
 * opacity 0, fades it to 1 over the whole run, and moves TranslationY from 100 to its earlier
 * value during the first half. Disappearing fades out during the first half while moving the view
 * 100 below its position over the whole run, then hides it and puts TranslationY back. With
 * Config.IsWeakPerformance set, both only switch IsVisible and call the callback at once, and the
 * Delay variants skip their wait.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZennoVex.Extensions
{
    public static class AnimationExtensions
    {
        private const string appearingAnimationName    = "AppearingAnimationName";
        private const string disappearingAnimationName = "DisappearingAnimationName";

        public static void ViewAppearing(this View view, int animationLength = 500, System.Action nextAnimation = null)
        {
            // Stopping a running fade-out first keeps the two animations from writing Opacity and
            // TranslationY at the same time.
            if (view.AnimationIsRunning(disappearingAnimationName))
            {
                view.AbortAnimation(disappearingAnimationName);
            }

            // A call made while the fade-in is still running does nothing, and its nextAnimation
            // is never invoked.
            if (view.AnimationIsRunning(appearingAnimationName))
            {
                return;
            }

            if (Config.IsWeakPerformance)
            {
                view.IsVisible = true;
                nextAnimation?.Invoke();
                return;
            }

            var parentAnimation = new Animation();

            // Opacity is set to 0 before IsVisible turns true, so the view never draws fully
            // opaque before the fade starts.
            view.Opacity   = 0;
            view.IsVisible = true;

            Animation animation = new Animation(d => view.Opacity = d, 0, 1, Easing.CubicInOut);
            parentAnimation.Add(0, 1, animation);

            // Inspired Android animation:
            // * https://developer.android.com/reference/android/view/ViewPropertyAnimator?hl=ru#translationY
            // * https://stackoverflow.com/a/27603430
            double previousY = view.TranslationY;
            // previousX is the slide distance. Because the translation child is added for 0 to
            // 0.5, with the default 500 ms the slide ends after 250 ms and only the fade
            // continues.
            int    previousX = 100;

            view.TranslationY = previousX;
            var animationTranslation = new Animation(d => view.TranslationY = d, previousX, previousY, Easing.Linear);
            parentAnimation.Add(0, 0.5, animationTranslation);

            // Ticks every 16 ms for animationLength ms; when finished, the saved TranslationY is
            // written back and the next step runs.
            parentAnimation.Commit(view, appearingAnimationName, 16, (uint)animationLength, finished: (d, b) =>
                                                                                                       {
                                                                                                           view.TranslationY = previousY;
                                                                                                           nextAnimation?.Invoke();
                                                                                                       });
        }

        /// <summary>
        /// The returned task completes once the fade-in has been started, not when it ends.
        /// </summary>
        public static async Task ViewAppearingDelay(this View view, int delay = 100, int animationLength = 500, System.Action nextAnimation = null)
        {
            if (!Config.IsWeakPerformance)
            {
                await Task.Delay(delay);
            }

            view.ViewAppearing(animationLength, nextAnimation);
        }

        public static void ViewDisappearing(this View view, int animationLength = 500, System.Action nextAnimation = null)
        {
            if (view.AnimationIsRunning(appearingAnimationName))
            {
                view.AbortAnimation(appearingAnimationName);
            }

            if (view.AnimationIsRunning(disappearingAnimationName))
            {
                return;
            }

            if (Config.IsWeakPerformance)
            {
                view.IsVisible = false;
                nextAnimation?.Invoke();
                return;
            }

            var parentAnimation = new Animation();
            view.Opacity = 1;

            Animation animation = new Animation(d => view.Opacity = d, 1, 0, Easing.CubicInOut);
            parentAnimation.Add(0, 0.5, animation);

            // Inspired Android animation:
            // * https://developer.android.com/reference/android/view/ViewPropertyAnimator?hl=ru#translationY
            // * https://stackoverflow.com/a/27603430
            var  previousY = view.TranslationY;
            int  previousX = 100;
            // Moves from the current TranslationY to 100 below it over the full run, while the
            // fade finishes halfway through.
            Animation animationTranslation = new Animation(d => view.TranslationY = d, previousY, previousY + previousX, Easing.Linear);
            parentAnimation.Add(0, 1, animationTranslation);

            parentAnimation.Commit(view, disappearingAnimationName, 16, (uint)animationLength, finished: (d, b) =>
                                                                                                          {
                                                                                                              view.IsVisible    = false;
                                                                                                              view.TranslationY = previousY;
                                                                                                              nextAnimation?.Invoke();
                                                                                                          });
        }

        public static async Task ViewDisappearingDelay(this View view, int delay = 100, int animationLength = 500, System.Action nextAnimation = null)
        {
            if (!Config.IsWeakPerformance)
            {
                await Task.Delay(delay);
            }

            view.ViewDisappearing(animationLength, nextAnimation);
        }
    }
}
