/*
 * Attached shadow settings for any view. Only a change of HasShadow runs code here, adding or
 * removing a single private routing effect; colour, opacity and size are plain stored values with
 * no change handler, read by that effect.
 */
using System.Linq;
using Xamarin.Forms;

namespace ZennoVex.Effects
{
    /// <summary>
    /// Attached shadow properties. HasShadow adds the platform shadow effect to the view (and
    /// removes it again when false); the platform effect reads the size, colour and opacity.
    /// </summary>
    public static class ViewEffects
    {
        /// <summary>
        /// The handler runs only on a real change, so setting true twice does not call it.
        /// </summary>
        public static readonly BindableProperty HasShadowProperty =
            BindableProperty.CreateAttached("HasShadow", typeof(bool), typeof(ViewEffects), false,
                propertyChanged: OnHasShadowChanged);

        public static readonly BindableProperty ShadowColorProperty =
            BindableProperty.CreateAttached("ShadowColor", typeof(Color), typeof(ViewEffects), Color.Default);

        /// <summary>
        /// Opacity and size start at 0 and colour at Color.Default until set.
        /// </summary>
        public static readonly BindableProperty ShadowOpacityProperty =
            BindableProperty.CreateAttached("ShadowOpacity", typeof(double), typeof(ViewEffects), 0d);

        public static readonly BindableProperty ShadowSizeProperty =
            BindableProperty.CreateAttached("ShadowSize", typeof(double), typeof(ViewEffects), 0d);

        public static bool GetHasShadow(BindableObject view) => (bool)view.GetValue(HasShadowProperty);

        public static void SetHasShadow(BindableObject view, bool value) => view.SetValue(HasShadowProperty, value);

        public static Color GetShadowColor(BindableObject view) => (Color)view.GetValue(ShadowColorProperty);

        public static void SetShadowColor(BindableObject view, Color value) => view.SetValue(ShadowColorProperty, value);

        public static double GetShadowOpacity(BindableObject view) => (double)view.GetValue(ShadowOpacityProperty);

        public static void SetShadowOpacity(BindableObject view, double value) => view.SetValue(ShadowOpacityProperty, value);

        public static double GetShadowSize(BindableObject view) => (double)view.GetValue(ShadowSizeProperty);

        public static void SetShadowSize(BindableObject view, double value) => view.SetValue(ShadowSizeProperty, value);

        private static void OnHasShadowChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Attached properties can sit on any BindableObject, but only an Element has an
            // Effects list; anything else is left alone.
            if (!(bindable is Element element))
            {
                return;
            }
            // ShadowEffect is private, so only this handler adds one; the lookup keeps at most one
            // per view and finds it again for removal.
            var shadow = element.Effects.OfType<ShadowEffect>().FirstOrDefault();
            if ((bool)newValue && shadow == null)
            {
                element.Effects.Add(new ShadowEffect());
            }
            else if (!(bool)newValue && shadow != null)
            {
                element.Effects.Remove(shadow);
            }
        }

        private class ShadowEffect : RoutingEffect
        {
            /// <summary>
            /// The name must equal the platform side's ResolutionGroupName and exported effect id
            /// joined by a dot, or the effect resolves to nothing.
            /// </summary>
            public ShadowEffect() : base("ZennoVex.ShadowEffect")
            {
            }
        }
    }
}
