// Stand-in for Lottie.Forms' AnimationView: a plain Xamarin.Forms view that "plays" by reporting the animation finished.
using System;
using Xamarin.Forms;

namespace Lottie.Forms
{
    public class AnimationView : View
    {
        public static readonly BindableProperty AnimationProperty = BindableProperty.Create(nameof(Animation), typeof(string), typeof(AnimationView), null);
        public static readonly BindableProperty RepeatModeProperty = BindableProperty.Create(nameof(RepeatMode), typeof(RepeatMode), typeof(AnimationView), RepeatMode.Restart);
        public static readonly BindableProperty SpeedProperty = BindableProperty.Create(nameof(Speed), typeof(float), typeof(AnimationView), 1f);

        public event EventHandler OnFinishedAnimation;

        public string Animation { get => (string)GetValue(AnimationProperty); set => SetValue(AnimationProperty, value); }
        public RepeatMode RepeatMode { get => (RepeatMode)GetValue(RepeatModeProperty); set => SetValue(RepeatModeProperty, value); }
        public float Speed { get => (float)GetValue(SpeedProperty); set => SetValue(SpeedProperty, value); }

        /// <summary>
        /// This raises OnFinishedAnimation at once without loading or playing anything, unlike
        /// Lottie, which raises it when playback ends.
        /// </summary>
        public void PlayAnimation() => OnFinishedAnimation?.Invoke(this, EventArgs.Empty);
    }

    public enum RepeatMode
    {
        Restart,
        Reverse
    }
}
