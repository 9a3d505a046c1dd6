/*
 * Draws a circular graph by keeping two shapes, BackgroundShape and GraphShape, in step with the
 * control's own bindable properties. Each property registers a propertyChanged lambda that casts
 * the bindable back to the control and calls an instance handler, which writes the new value onto
 * one or both shapes. Radius and BorderWidth go to both shapes so they match, while Angle,
 * Percentage and GraphShapeColor touch only GraphShape and BackgroundShapeColor only
 * BackgroundShape.
 */
using System;
using ZennoVex.Controls.DrawingControls;
using ZennoVex.Extensions;
using ZennoVex.Styles;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Controls.CircleGraph
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CircleGraphControl : ContentView
    {
        public CircleGraphControl()
        {
            // Sets up the markup that the handlers below rely on when they reach BackgroundShape
            // and GraphShape.
            InitializeComponent();
        }

        public double Radius
        {
            get => (double)GetValue(RadiusProperty);
            set => SetValue(RadiusProperty, value); }

        /// <summary>
        /// Gives both shapes the same radius so the two always stay the same size.
        /// </summary>
        private void RadiusPropertyChanged(BindableObject bindable, double oldValue, double newValue)
        {
            var control = (CircleGraphControl)bindable;

            control.BackgroundShape.CircleRadius = newValue;
            control.GraphShape.CircleRadius = newValue;
        }

        public double BorderWidth
        {
            get => (double)GetValue(BorderWidthProperty);
            set => SetValue(BorderWidthProperty, value);
        }

        private void BorderWidthPropertyChanged(BindableObject bindable, double oldValue, double newValue)
        {
            var control = (CircleGraphControl)bindable;

            control.BackgroundShape.BorderWidth = newValue;
            control.GraphShape.BorderWidth = newValue;
        }

        public double Angle
        {
            get => (double)GetValue(AngleProperty);
            set => SetValue(AngleProperty, value); }

        /// <summary>
        /// Angle and Percentage both write GraphShape.CircleAngle, so whichever was set last
        /// decides the arc; the background shape's angle is never changed here.
        /// </summary>
        private void AnglePropertyChanged(BindableObject bindable, double oldValue, double newValue)
        {
            var control = (CircleGraphControl)bindable;

            control.GraphShape.CircleAngle = newValue;
        }
       
        public double Percentage
        {
            get => (double)GetValue(PercentageProperty);
            set => SetValue(PercentageProperty, value); }

        /// <summary>
        /// Converts a percentage to degrees: 25 gives 25 * 360 / 100 = 90, and 100 gives 360.
        /// Nothing clamps the input, so 150 gives 540 and -10 gives -36.
        /// </summary>
        private void PercentagePropertyChanged(BindableObject bindable, double oldValue, double newValue)
        {
            var control = (CircleGraphControl)bindable;

            control.GraphShape.CircleAngle = (newValue * 360) / 100;
        }

        public Color BackgroundShapeColor
        {
            get => (Color)GetValue(BackgroundShapeColorProperty);
            set => SetValue(BackgroundShapeColorProperty, value); }

        /// <summary>
        /// Falls back to black when newValue cannot be unboxed as a Color, for example when it is
        /// null or of another type, and reports the exception through TrackError instead of letting
        /// it escape the property setter.
        /// </summary>
        private void BackgroundShapeColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var color = Color.Black;
            try
            {
                color = (Color)newValue;
            }
            catch (Exception ex)
            {
                ex.TrackError();
            }

            var control = (CircleGraphControl)bindable;

            control.BackgroundShape.ShapeColor = color;
        }

        public Color GraphShapeColor
        {
            get => (Color)GetValue(GraphShapeColorProperty);
            set => SetValue(GraphShapeColorProperty, value); }

        private void GraphShapeColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var color = Color.Black;
            try
            {
                color = (Color)newValue;
            }
            catch (Exception ex)
            {
                ex.TrackError();
            }

            var control = (CircleGraphControl)bindable;

            control.GraphShape.ShapeColor = color;
        }
        /// <summary>
        /// Static fields are initialized in textual order when the type is first used; the handlers
        /// are instance methods, so each lambda casts bindable to reach them. Radius defaults to
        /// 12.
        /// </summary>
        public static readonly BindableProperty RadiusProperty =
            BindableProperty.Create(nameof(Radius), typeof(double), typeof(CircleGraphControl), defaultValue: (double)12,
                                    propertyChanged: (bindable, oldValue, newValue) => { ((CircleGraphControl)bindable).RadiusPropertyChanged(bindable, (double)oldValue, (double)newValue); });

        public static readonly BindableProperty BorderWidthProperty =
            BindableProperty.Create(nameof(BorderWidth), typeof(double), typeof(CircleGraphControl), defaultValue: (double)0,
                                    propertyChanged: (bindable, oldValue, newValue) => { ((CircleGraphControl)bindable).BorderWidthPropertyChanged(bindable, (double)oldValue, (double)newValue); });

        public static readonly BindableProperty AngleProperty =
            BindableProperty.Create(nameof(Angle), typeof(double), typeof(CircleGraphControl), defaultValue: (double)360,
                                    propertyChanged: (bindable, oldValue, newValue) => { ((CircleGraphControl)bindable).AnglePropertyChanged(bindable, (double)oldValue, (double)newValue); });

        /// <summary>
        /// Defaults to 100, which maps to 360 degrees and matches the Angle default.
        /// </summary>
        public static readonly BindableProperty PercentageProperty =
            BindableProperty.Create(nameof(Percentage), typeof(double), typeof(CircleGraphControl), defaultValue: (double)100,
                                    propertyChanged: (bindable, oldValue, newValue) => { ((CircleGraphControl)bindable).PercentagePropertyChanged(bindable, (double)oldValue, (double)newValue); });

        /// <summary>
        /// Both color defaults are read from Application.Current.Resources under
        /// ColorStyle.GrayLightColor during type initialization, so the application and that
        /// resource must exist before this control is first used; both shapes therefore start with
        /// the same color.
        /// </summary>
        public static readonly BindableProperty BackgroundShapeColorProperty =
            BindableProperty.Create(nameof(BackgroundShapeColor), typeof(Color), typeof(CircleGraphControl), defaultValue: Application.Current.Resources[ColorStyle.GrayLightColor],
                                    propertyChanged: (bindable, oldValue, newValue) => { ((CircleGraphControl)bindable).BackgroundShapeColorPropertyChanged(bindable, oldValue, newValue); });

        public static readonly BindableProperty GraphShapeColorProperty =
            BindableProperty.Create(nameof(GraphShapeColor), typeof(Color), typeof(CircleGraphControl), defaultValue: Application.Current.Resources[ColorStyle.GrayLightColor],
                                    propertyChanged: (bindable, oldValue, newValue) => { ((CircleGraphControl)bindable).GraphShapeColorPropertyChanged(bindable, oldValue, newValue); });
    }
}
