/*
 * A Xamarin.Forms Frame that adds four bindable shadow settings: the side the shadow falls on,
 * whether it is shown, its color and its opacity. Their defaults are Bottom, true, Gray and 0.8.
 * The class only stores these values and draws nothing with them itself.
 */
using Xamarin.Forms;

namespace ZennoVex.CustomViews
{
    public class ExtendedShadowFrame : Frame
    {
        /// <summary>
        /// Each CLR property reads and writes its matching BindableProperty below, so bindings and
        /// styles target the same stored value.
        /// </summary>
        public ShadowDrop Shadow
        {
            get { return (ShadowDrop)GetValue(ShadowProperty); }
            set { SetValue(ShadowProperty, value); }
        }
        public bool ShowShadow
        {
            get { return (bool)GetValue(ShowShadowProperty); }
            set { SetValue(ShowShadowProperty, value); }
        }
        public Color ShadowColor
        {
            get { return (Color)GetValue(ShadowColorProperty); }
            set { SetValue(ShadowColorProperty, value); }
        }
        public float ShadowOpacity
        {
            get { return (float)GetValue(ShadowOpacityProperty); }
            set { SetValue(ShadowOpacityProperty, value); }
        }
        /// <summary>
        /// OneWay means a bound value flows from the source into this view and never back.
        /// </summary>
        public static readonly BindableProperty ShadowProperty = BindableProperty.Create("Shadow",
                                                                     typeof(ShadowDrop), typeof(ExtendedShadowFrame), ShadowDrop.Bottom,
                                                                     BindingMode.OneWay);
        public static readonly BindableProperty ShowShadowProperty = BindableProperty.Create("ShowShadow",
                                                                     typeof(bool), typeof(ExtendedShadowFrame), true,
                                                                     BindingMode.OneWay);
        public static readonly BindableProperty ShadowColorProperty = BindableProperty.Create("ShadowColor",
                                                                      typeof(Color), typeof(ExtendedShadowFrame), Color.Gray,
                                                                      BindingMode.OneWay);
        /// <summary>
        /// No range check is applied, so any float is stored as given.
        /// </summary>
        public static readonly BindableProperty ShadowOpacityProperty = BindableProperty.Create("ShadowOpacity",
                                                                      typeof(float), typeof(ExtendedShadowFrame), 0.8f,
                                                                      BindingMode.OneWay);
        /// <summary>
        /// Sets the Frame's corner radius and padding to zero so that, unless overridden, content
        /// fills the frame edge to edge with square corners.
        /// </summary>
        public ExtendedShadowFrame()
        {
            CornerRadius = 0;
            Padding = new Thickness(0, 0, 0, 0);
        }
    }
}
