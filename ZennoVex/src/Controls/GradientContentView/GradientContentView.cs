/*
 * Holds the settings a platform renderer needs to paint this ContentView's background as a
 * gradient: two colours, a direction, a corner radius and a disabled flag. The class has no logic
 * of its own; every value is a plain bindable property with a CLR wrapper, read by the renderer.
 */
using Xamarin.Forms;

namespace ZennoVex.Controls.GradientContentView
{
    /// <summary>
    /// A ContentView whose background the platform renderer paints as a gradient from StartColor
    /// to EndColor, with rounded corners; IsDisabled makes the renderer paint it as disabled.
    /// </summary>
    public class GradientContentView : ContentView
    {
        /// <summary>
        /// Both colours default to Color.Default, the "not set" colour, until a value is given.
        /// </summary>
        public static readonly BindableProperty StartColorProperty =
            BindableProperty.Create(nameof(StartColor), typeof(Color), typeof(GradientContentView), Color.Default);

        public static readonly BindableProperty EndColorProperty =
            BindableProperty.Create(nameof(EndColor), typeof(Color), typeof(GradientContentView), Color.Default);

        /// <summary>
        /// Vertical unless set otherwise.
        /// </summary>
        public static readonly BindableProperty OrientationProperty =
            BindableProperty.Create(nameof(Orientation), typeof(GradientOrientation), typeof(GradientContentView), GradientOrientation.Vertical);

        /// <summary>
        /// Typed float rather than double, so code setting it needs a float value, such as 8f.
        /// </summary>
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(float), typeof(GradientContentView), 0f);

        /// <summary>
        /// Only a flag for the renderer; it does not change IsEnabled or stop input.
        /// </summary>
        public static readonly BindableProperty IsDisabledProperty =
            BindableProperty.Create(nameof(IsDisabled), typeof(bool), typeof(GradientContentView), false);

        public Color StartColor
        {
            get => (Color)GetValue(StartColorProperty);
            set => SetValue(StartColorProperty, value);
        }

        public Color EndColor
        {
            get => (Color)GetValue(EndColorProperty);
            set => SetValue(EndColorProperty, value);
        }

        public GradientOrientation Orientation
        {
            get => (GradientOrientation)GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
        }

        public float CornerRadius
        {
            get => (float)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        public bool IsDisabled
        {
            get => (bool)GetValue(IsDisabledProperty);
            set => SetValue(IsDisabledProperty, value);
        }
    }
}
