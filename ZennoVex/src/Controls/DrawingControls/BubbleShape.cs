using Xamarin.Forms;

namespace ZennoVex.Controls.DrawingControls
{
    /// <summary>
    /// A speech-bubble shape with rounded corners and a pointer on the side that PointerPosition
    /// names. The platform renderer draws it.
    /// </summary>
    public class BubbleShape : View
    {
        public double CornerRadius
        {
            get => (double)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value); }

        public Color ShapeColor
        {
            get => (Color)GetValue(ShapeColorProperty);
            set => SetValue(ShapeColorProperty, value); }

        public BubblePointerPosition PointerPosition
        {
            get => (BubblePointerPosition)GetValue(PointerPositionProperty);
            set => SetValue(PointerPositionProperty, value); }

        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(double), typeof(BubbleShape), defaultValue: (double)0);

        public static readonly BindableProperty ShapeColorProperty =
            BindableProperty.Create(nameof(ShapeColor), typeof(Color), typeof(BubbleShape), defaultValue: Color.Black);

        public static readonly BindableProperty PointerPositionProperty =
            BindableProperty.Create(nameof(PointerPosition), typeof(BubblePointerPosition), typeof(BubbleShape), defaultValue: BubblePointerPosition.None);

        /// <summary>
        /// Asks for a new layout pass after the size was changed from code.
        /// </summary>
        public void Invalidate()
        {
            InvalidateMeasure();
        }
    }
}
