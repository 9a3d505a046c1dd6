/*
 * Describes a circle or arc purely as bindable data: radius, sweep angle, border width, color and
 * a fill flag. The class holds no drawing logic, so these values take effect only through whatever
 * draws the view.
 */
using Xamarin.Forms;

namespace ZennoVex.Controls.DrawingControls
{
    public class CircleShape : View
    {
        public double CircleRadius
        {
            get => (double)GetValue(CircleRadiusProperty);
            set => SetValue(CircleRadiusProperty, value); }

        public double CircleAngle
        {
            get => (double)GetValue(CircleAngleProperty);
            set => SetValue(CircleAngleProperty, value); }

        public double BorderWidth
        {
            get => (double)GetValue(BorderWidthProperty);
            set => SetValue(BorderWidthProperty, value); }

        public Color ShapeColor
        {
            get => (Color)GetValue(ShapeColorProperty);
            set => SetValue(ShapeColorProperty, value); }
        public bool IsFill
        {
            get => (bool)GetValue(IsFillProperty);
            set => SetValue(IsFillProperty, value); }

        /// <summary>
        /// Defaults to 0, so a shape whose radius is never set has no size.
        /// </summary>
        public static readonly BindableProperty CircleRadiusProperty =
            BindableProperty.Create(nameof(CircleRadius), typeof(double), typeof(CircleShape), defaultValue: (double)0);

        /// <summary>
        /// Defaults to 360, a full circle; CircleGraphControl writes this either as Angle directly
        /// or as Percentage scaled by 3.6.
        /// </summary>
        public static readonly BindableProperty CircleAngleProperty =
            BindableProperty.Create(nameof(CircleAngle), typeof(double), typeof(CircleShape), defaultValue: (double)360);

        public static readonly BindableProperty BorderWidthProperty =
            BindableProperty.Create(nameof(BorderWidth), typeof(double), typeof(CircleShape), defaultValue: (double)0);

        public static readonly BindableProperty ShapeColorProperty =
            BindableProperty.Create(nameof(ShapeColor), typeof(Color), typeof(CircleShape), defaultValue: Color.Black);

        /// <summary>
        /// Defaults to true; nothing in this class reads it, so its effect depends on how the shape
        /// is drawn.
        /// </summary>
        public static readonly BindableProperty IsFillProperty =
            BindableProperty.Create(nameof(IsFill), typeof(bool), typeof(CircleShape), defaultValue: true);
    }
}
