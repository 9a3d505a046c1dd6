/*
 * Scales an element to Scale over Duration milliseconds when its trigger fires. The easing is
 * picked from the nested EasingFunction enum, and the animation is started but not awaited.
 */
using Xamarin.Forms;

namespace ZennoVex.TriggerActions
{
    public class ScaleTriggerAction : TriggerAction<VisualElement>
    {
        public double Scale { get; set; } = 1;
        public int Duration { get; set; } = 250;
        public EasingFunction EasingAnimation { get; set; }

        protected override void Invoke(VisualElement visual)
        {
            Easing animation = null;
            // None, Linear and any other value reach the default branch and pass a null easing,
            // which leaves the choice to ScaleTo's own default.
            switch (EasingAnimation)
            {
                case EasingFunction.BounceIn: animation = Easing.BounceIn; break;
                case EasingFunction.BounceOut: animation = Easing.BounceOut; break;
                case EasingFunction.CubicIn: animation = Easing.CubicIn; break;
                case EasingFunction.CubicOut: animation = Easing.CubicOut; break;
                case EasingFunction.CubicInOut: animation = Easing.CubicInOut; break;
                case EasingFunction.SinIn: animation = Easing.SinIn; break;
                case EasingFunction.SinOut: animation = Easing.SinOut; break;
                case EasingFunction.SinInOut: animation = Easing.SinInOut; break;
                case EasingFunction.SpringIn: animation = Easing.SpringIn; break;
                case EasingFunction.SpringOut: animation = Easing.SpringOut; break;
                default: animation = null; break;
            }
            
            // Duration defaults to 250 and Scale to 1, so an action with neither set animates back
            // to normal size in 250 ms.
            visual.ScaleTo(Scale, (uint)Duration, animation);
        }

        public enum EasingFunction{ None, BounceIn, BounceOut, CubicIn, CubicOut, CubicInOut, Linear, 
            SinIn, SinOut, SinInOut, SpringIn, SpringOut }
    }
}
